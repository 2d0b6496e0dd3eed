using Business.DeviceCapabilities;
using Business.Exceptions;

namespace Business
{
    /// <summary>
    /// The program cannot work with the device as it is.
    /// </summary>
    public class CompatibilityException : BusinessExceptionBase
    {
        public CompatibilityException(DeviceCompatibility compatibility)
            : base("The device is not compatible: " + compatibility)
        {
            Compatibility = compatibility;
        }

        /// <summary>
        /// How the device falls short.
        /// </summary>
        public DeviceCompatibility Compatibility { get; private set; }
    }
}
