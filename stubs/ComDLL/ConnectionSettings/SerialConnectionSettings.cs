// Stand-in for ComDLL: settings of a device reached over a serial (RS485) port.
namespace ComDLL.ConnectionSettings
{
    /// <summary>
    /// A device reached over a serial port at its USS bus address.
    /// </summary>
    public class SerialConnectionSettings : ConnectionSettingsBase
    {
        /// <summary>
        /// Gets or sets the serial port, e.g. "COM3" or "/dev/ttyUSB0".
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// Gets or sets the USS bus address of the device.
        /// </summary>
        public byte UssAddress { get; set; }
    }
}
