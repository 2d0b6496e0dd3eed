// Stand-in for ComDLL: the protocols spoken with one device over one TCP or serial link.
using System;
using ComDLL.Connection;
using ComDLL.ConnectionSettings;
using ComDLL.Protocols.Rtp;

namespace ComDLL.Device
{
    /// <summary>
    /// The protocols spoken with one device over one TCP or serial link.
    /// </summary>
    public class ProtocolManager : IProtocolManager
    {
        /// <summary>
        /// Initializes a new instance for a device reached with the given settings.
        /// </summary>
        public ProtocolManager(ConnectionSettingsBase settings)
        {
            var ethernet = settings as EthernetConnectionSettings;
            var serial = settings as SerialConnectionSettings;
            if (ethernet == null && serial == null)
            {
                throw new ArgumentException("Only Ethernet and serial connection settings are supported.", nameof(settings));
            }

            Connection = ethernet != null ? new TcpConnection(ethernet) : (LineConnection)new SerialConnection(serial);
            RtpProtocol = new RtpProtocol(Connection);
        }

        /// <inheritdoc />
        public RtpProtocol RtpProtocol { get; }

        internal LineConnection Connection { get; }

        /// <inheritdoc />
        public IConnection GetConnection()
        {
            return Connection;
        }
    }
}
