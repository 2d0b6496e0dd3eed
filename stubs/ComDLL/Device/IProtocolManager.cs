// Stand-in for ComDLL: the protocols spoken with one device.
using ComDLL.Connection;
using ComDLL.Protocols.Rtp;

namespace ComDLL.Device
{
    /// <summary>
    /// The protocols spoken with one device over one link.
    /// </summary>
    public interface IProtocolManager
    {
        /// <summary>
        /// Gets the RTP command protocol.
        /// </summary>
        RtpProtocol RtpProtocol { get; }

        /// <summary>
        /// Gets the link to the device.
        /// </summary>
        IConnection GetConnection();
    }
}
