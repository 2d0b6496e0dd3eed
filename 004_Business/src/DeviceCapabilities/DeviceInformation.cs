using System.Collections.Generic;
using Business.Enums;

namespace Business.DeviceCapabilities
{
    /// <summary>
    /// What the device tells about itself, read once after connecting; the input of
    /// <see cref="DeviceCapabilitiesDetector"/>.
    /// </summary>
    public class DeviceInformation
    {
        /// <summary>
        /// Gets or sets the RTP commands the device knows.
        /// </summary>
        public List<string> Commands { get; set; }

        /// <summary>
        /// Gets or sets the firmware package version string.
        /// </summary>
        public string FirmwarePackageVersion { get; set; }

        /// <summary>
        /// Gets or sets the country settings (monitoring and derating functions) active on the device.
        /// </summary>
        public List<CountrySettings> DeviceDerating { get; set; }

        /// <summary>
        /// Gets or sets whether the device has fault ride-through.
        /// </summary>
        public bool FRTEnabled { get; set; }
    }
}
