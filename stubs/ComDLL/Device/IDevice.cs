// Stand-in for ComDLL: one device.
namespace ComDLL.Device
{
    /// <summary>
    /// One device.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets the protocols spoken with the device.
        /// </summary>
        IProtocolManager ProtocolManager { get; }

        /// <summary>
        /// Gets the device's identity.
        /// </summary>
        DeviceProperties Properties { get; }

        /// <summary>
        /// Opens the link to the device.
        /// </summary>
        void Connect();

        /// <summary>
        /// Closes the link to the device.
        /// </summary>
        void Disconnect();
    }
}
