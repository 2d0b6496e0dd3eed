namespace Business.Exceptions
{
    /// <summary>
    /// The device's firmware is older than the oldest major version the program supports for its type.
    /// </summary>
    public class MinimumSupportedFirmwareException : BusinessExceptionBase
    {
        public MinimumSupportedFirmwareException(int deviceType, int minimumFirmwareVersion)
            : base(string.Format("Device type {0} needs firmware {1} or later", deviceType, minimumFirmwareVersion))
        {
            DeviceType = deviceType;
            MinimumFirmwareVersion = minimumFirmwareVersion;
        }

        /// <summary>
        /// The device type (first three digits of its type string).
        /// </summary>
        public int DeviceType { get; private set; }

        /// <summary>
        /// The oldest supported major firmware version.
        /// </summary>
        public int MinimumFirmwareVersion { get; private set; }
    }
}
