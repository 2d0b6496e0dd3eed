// Stand-in for ComDLL: the firmware a device runs.
namespace ComDLL.Device
{
    /// <summary>
    /// The firmware a device runs.
    /// </summary>
    public class FirmwareInformation
    {
        private readonly Device device;

        internal FirmwareInformation(Device device)
        {
            this.device = device;
        }

        /// <summary>
        /// Gets the firmware package version (string parameter 0), e.g. "RFP-802R020-32-11-S".
        /// </summary>
        public string PackageVersion => device.ReadStringParameter(0);
    }
}
