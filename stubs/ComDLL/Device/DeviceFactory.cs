// Stand-in for ComDLL: creates devices from connection settings.
using ComDLL.ConnectionSettings;

namespace ComDLL.Device
{
    /// <summary>
    /// Creates devices from connection settings.
    /// </summary>
    public class DeviceFactory
    {
        /// <summary>
        /// Creates a (not yet connected) device reached with the settings.
        /// </summary>
        public IDevice CreateDevice(ConnectionSettingsBase settings)
        {
            return new Device(new ProtocolManager(settings));
        }
    }
}
