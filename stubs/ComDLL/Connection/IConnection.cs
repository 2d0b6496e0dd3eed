// Stand-in for ComDLL: the link to a device.
namespace ComDLL.Connection
{
    /// <summary>
    /// The link to one device.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Opens the link; throws SocketException or TimeoutException when nothing answers.
        /// </summary>
        void Connect();

        /// <summary>
        /// Closes the link.
        /// </summary>
        void Disconnect();
    }
}
