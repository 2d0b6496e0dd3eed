// Stand-in for ComDLL: settings of a device reached over TCP.
namespace ComDLL.ConnectionSettings
{
    /// <summary>
    /// A device reached over TCP at an IP address and port.
    /// </summary>
    public class EthernetConnectionSettings : ConnectionSettingsBase
    {
        /// <summary>
        /// Gets or sets the IP address or host name.
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets the TCP port.
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// Gets or sets the USS bus address of the device.
        /// </summary>
        public byte UssAddress { get; set; }

        /// <summary>
        /// Gets or sets whether the USS address is used.
        /// </summary>
        public bool UseUssProtocol { get; set; }
    }
}
