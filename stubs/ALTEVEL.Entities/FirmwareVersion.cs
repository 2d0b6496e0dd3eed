// Stand-in for the ALTEVEL.Entities library.
namespace ALTEVEL.Entities
{
    /// <summary>
    /// A firmware version (major.minor), ordered by major, then minor.
    /// </summary>
    public class FirmwareVersion
    {
        /// <summary>
        /// The firmware package string a device with customized firmware reports.
        /// </summary>
        public const string CustomizedFwp = "CUSTOMIZED";

        /// <summary>
        /// Firmware package strings: prefix, device type (three digits first), major, minor, e.g. "RFP-802R020-32-11-S".
        /// </summary>
        public const string FwPatternString = @"^[A-Za-z]+-\d{3}[A-Za-z0-9]*-\d+-\d+(-.*)?$";

        /// <summary>
        /// The first firmware version with the self-test.
        /// </summary>
        public static readonly FirmwareVersion SelfTestEnabledFirmwareVersion = new FirmwareVersion { MajorVersion = 29, MinorVersion = 11 };

        /// <summary>
        /// The first firmware version whose self-test takes custom options.
        /// </summary>
        public static readonly FirmwareVersion SelfTestWithCustomOptionsFirmwareVersion = new FirmwareVersion { MajorVersion = 31, MinorVersion = 0 };

        /// <summary>Major version.</summary>
        public int MajorVersion { get; set; }

        /// <summary>Minor version.</summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// Whether this version has the self-test.
        /// </summary>
        public bool IsSelfTestEnabled
        {
            get { return CompareTo(SelfTestEnabledFirmwareVersion) >= 0; }
        }

        /// <summary>
        /// Whether this version's self-test takes custom options.
        /// </summary>
        public bool IsSelfTestWithCustomOptionsEnabled
        {
            get { return CompareTo(SelfTestWithCustomOptionsFirmwareVersion) >= 0; }
        }

        /// <summary>
        /// Negative, zero or positive as this version is older than, equal to or newer than the other.
        /// </summary>
        public int CompareTo(FirmwareVersion other)
        {
            return MajorVersion != other.MajorVersion ? MajorVersion.CompareTo(other.MajorVersion) : MinorVersion.CompareTo(other.MinorVersion);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return MajorVersion + "." + MinorVersion;
        }
    }
}
