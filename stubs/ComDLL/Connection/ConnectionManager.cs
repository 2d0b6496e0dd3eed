// Stand-in for ComDLL: hands out protocol managers for devices.
using ComDLL.ConnectionSettings;
using ComDLL.Device;

namespace ComDLL.Connection
{
    /// <summary>
    /// Creates the protocol manager for a device address.
    /// </summary>
    public sealed class ConnectionManager
    {
        private ConnectionManager()
        {
        }

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static ConnectionManager Instance { get; } = new ConnectionManager();

        /// <summary>
        /// Gets a protocol manager for the device at ip:port.
        /// </summary>
        public IProtocolManager GetProtocolManager(string ip, ushort port)
        {
            return new ProtocolManager(new EthernetConnectionSettings { IpAddress = ip, Port = port });
        }

        /// <summary>
        /// Gets a protocol manager for the device with the USS address at ip:port.
        /// </summary>
        public IProtocolManager GetProtocolManager(byte ussAddress, string ip, ushort port)
        {
            return new ProtocolManager(new EthernetConnectionSettings { IpAddress = ip, Port = port, UssAddress = ussAddress, UseUssProtocol = true });
        }

        /// <summary>
        /// Gets a protocol manager for the device with the USS address on the serial port.
        /// </summary>
        public IProtocolManager GetProtocolManager(byte ussAddress, string comPort)
        {
            return new ProtocolManager(new SerialConnectionSettings { PortName = comPort, UssAddress = ussAddress });
        }
    }
}
