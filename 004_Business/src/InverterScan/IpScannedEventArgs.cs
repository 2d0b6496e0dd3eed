/*
 * Event data for ScanService.IpScanned, pairing the connection details that were used with the
 * information read from the inverter found there.
 */
using System;

namespace Business.InverterScan
{
    public class IpScannedEventArgs : EventArgs
    {
        public IpScannedEventArgs(InverterConnectionDetails connectionDetails, InverterInformation inverterInfo)
        {
            ConnectionDetails = connectionDetails;
            InverterInfo = inverterInfo;
        }

        public InverterConnectionDetails ConnectionDetails { get; set; }

        public InverterInformation InverterInfo { get; set; }
    }
}
