namespace Business.InverterScan
{
    /// <summary>
    /// Handles an inverter found by a scan.
    /// </summary>
    public delegate void IpScannedEvent(object sender, IpScannedEventArgs e);
}
