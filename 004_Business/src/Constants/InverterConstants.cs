using System.Collections.Generic;
using System.Linq;
using ALTEVEL.Entities;

namespace Business.Constants
{
    /// <summary>
    /// Firmware versions from which features exist, and other fixed facts about the inverters.
    /// </summary>
    public static class InverterConstants
    {
        public static readonly FirmwareVersion SelfTestEnabledFirmwareVersion = FirmwareVersion.SelfTestEnabledFirmwareVersion;
        public static readonly FirmwareVersion FirmwareVersion_27_14 = Version(27, 14);
        public static readonly FirmwareVersion FirmwareVersion_v29_21 = Version(29, 21);
        public static readonly FirmwareVersion SystemSpecificOffset45DegreesFirmwareVersion = Version(30, 0);
        public static readonly FirmwareVersion MaximumVoltageParameterFirmwareVersion = Version(30, 10);
        public static readonly FirmwareVersion FirmwareVersion_31_14 = Version(31, 14);
        public static readonly FirmwareVersion FirmwareVersion_v32_04 = Version(32, 4);
        public static readonly FirmwareVersion FirmwareVersion_32_11 = Version(32, 11);
        public static readonly FirmwareVersion FirmwareVersion_33_9 = Version(33, 9);
        public static readonly FirmwareVersion FirmwareVersion_35_0 = Version(35, 0);
        public static readonly FirmwareVersion LatestFirmwareVersion = Version(36, 0);
        public static readonly FirmwareVersion DnsVersion200Type = Version(33, 0);

        /// <summary>SR type 230 counts its versions apart from type 200.</summary>
        public static readonly FirmwareVersion SecondSupportedDeviceFirmwareVersion = Version(4, 11);
        public static readonly FirmwareVersion FirmwareVersion_v05_09 = Version(5, 9);
        public static readonly FirmwareVersion DnsVersion230Type = Version(6, 0);

        /// <summary>SR firmware types.</summary>
        public const int TwoHundredFirmwareType = 200;
        public const int TwoHundredThirtyFirmwareType = 230;

        /// <summary>Oldest supported major firmware version per device family.</summary>
        public const int MinimumFirmwareVersionFor80x = 26;
        public const int MinimumFirmwareVersionFor82x = 28;
        public const int MinimumFirmwareVersionFor83x = 30;

        /// <summary>
        /// The supported device types: the first three digits of every known type code.
        /// </summary>
        public static readonly IEnumerable<int> SupportedDeviceTypes =
            InverterTypes.InverterTypesDictionary.Keys.Select(code => int.Parse(code.Substring(0, 3))).Distinct().ToList();

        /// <summary>
        /// The TCP port on which the inverters speak plain RTP, never USS (21062 speaks USS, address 0).
        /// </summary>
        public const ushort RtpOnlyPort = 21063;

        /// <summary>
        /// How long (ms) the device takes to reboot; the program waits this long before it reconnects.
        /// </summary>
        public const int InverterRebootTime = 60000;

        /// <summary>
        /// The value written to parameter 2002 to ask the device for a manual reset.
        /// </summary>
        public const uint AnswerToEverything = 42;

        /// <summary>
        /// How often (ms) the portal window reads back whether the device still sends its configuration.
        /// </summary>
        public const int SendConfigurationInterval = 5000;

        /// <summary>
        /// How often (ms) the participant scan window asks the device for the state of the scan.
        /// </summary>
        public const int UpdateInterval = 1000;

        private static FirmwareVersion Version(int major, int minor)
        {
            return new FirmwareVersion { MajorVersion = major, MinorVersion = minor };
        }
    }
}
