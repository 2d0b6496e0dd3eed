namespace Business.Exceptions
{
    /// <summary>
    /// The program does not support the device type.
    /// </summary>
    public class DeviceTypeNotSupportedException : BusinessExceptionBase
    {
        public DeviceTypeNotSupportedException(string deviceType)
            : base("Device type not supported: " + deviceType)
        {
            DeviceType = deviceType;
        }

        /// <summary>
        /// The device type string as the device reported it.
        /// </summary>
        public string DeviceType { get; private set; }
    }
}
