using System;

namespace Business.InverterScan
{
    /// <summary>
    /// Handles the end of a scan in which every address was scanned.
    /// </summary>
    public delegate void ScanCompletedEvent(object sender, EventArgs e);
}
