/*
 * Describes how to reach one inverter: its IP address, port and USS bus address, and whether to
 * use the USS protocol.
 */
namespace Business.InverterScan
{
    public class InverterConnectionDetails
    {
        public InverterConnectionDetails(string ipAddress, ushort port, byte ussAddress, bool useUss)
        {
            IpAddress = ipAddress;
            Port = port;
            UssAddress = ussAddress;
            UseUssProtocol = useUss;
        }

        public InverterConnectionDetails() : this(null, 0, 0, false)
        {
            
        }

        public string IpAddress { get; set; }

        public ushort Port { get; set; }

        public byte UssAddress { get; set; }

        public bool UseUssProtocol { get; set; }

        public string DefaultName
        {
            get { return $"{IpAddress}-{Port}"; }
        }
    }
}
