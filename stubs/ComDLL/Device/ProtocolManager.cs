// Stand-in for ComDLL: the protocols spoken with one device over one TCP link.
using System;
using ComDLL.Connection;
using ComDLL.ConnectionSettings;
using ComDLL.Protocols.Rtp;

namespace ComDLL.Device
{
    /// <summary>
    /// The protocols spoken with one device over one TCP link.
    /// </summary>
    public class ProtocolManager : IProtocolManager
    {
        /// <summary>
        /// Initializes a new instance for a device reached with the given settings.
        /// </summary>
        public ProtocolManager(ConnectionSettingsBase settings)
        {
            var ethernet = settings as EthernetConnectionSettings;
            if (ethernet == null)
            {
                throw new ArgumentException("Only Ethernet connection settings are supported.", nameof(settings));
            }

            Connection = new TcpConnection(ethernet);
            RtpProtocol = new RtpProtocol(Connection);
        }

        /// <inheritdoc />
        public RtpProtocol RtpProtocol { get; }

        internal TcpConnection Connection { get; }

        /// <inheritdoc />
        public IConnection GetConnection()
        {
            return Connection;
        }
    }
}
