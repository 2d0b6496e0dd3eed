// Stand-in for ComDLL: the identity of a device, read from it on each access.
namespace ComDLL.Device
{
    /// <summary>
    /// The identity of a device; each property is read from the device when asked.
    /// </summary>
    public class DeviceProperties
    {
        private readonly Device device;

        internal DeviceProperties(Device device)
        {
            this.device = device;
            FirmwareVersion = new FirmwareInformation(device);
        }

        /// <summary>
        /// Gets the serial number (string parameter 43).
        /// </summary>
        public string SerialNumber => device.ReadStringParameter(43);

        /// <summary>
        /// Gets the device type code (string parameter 20), e.g. "802R020".
        /// </summary>
        public string DeviceType => device.ReadStringParameter(20);

        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        public string MacAddress => device.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.I2C5200_EEPROM_GetMacAddress");

        /// <summary>
        /// Gets the firmware information.
        /// </summary>
        public FirmwareInformation FirmwareVersion { get; }
    }
}
