/*
 * Turns a firmware package string into a version. The customized marker gives a version flagged
 * IsCustomized with no numbers set. Any other string must match the firmware pattern, or
 * UnrecognizedFirmwareException is thrown. A matching string has its dash-separated fields read
 * for the major and minor numbers.
 */
using System.Text.RegularExpressions;
using AE.Entities;
using Business.Exceptions;

namespace Business.Firmware
{
    public class FirmwarePackageVersion : FirmwareVersion
    {
        public bool IsCustomized { get; private set; }

        public static FirmwarePackageVersion GetFirmwareVersionFromFwpString(string fwp)
        {
            FirmwarePackageVersion version = null;

            if (fwp == FirmwareVersion.CustomizedFwp)
            {
                return new FirmwarePackageVersion
                {
                    IsCustomized = true,
                };
            }

            var regex = new Regex(FirmwareVersion.SolSRFwPatternString);
            if (!regex.IsMatch(fwp))
            {
                throw new UnrecognizedFirmwareException(fwp);
            }

            // Fields 2 and 3 after splitting on '-' become MajorVersion and MinorVersion, so a
            // fourth field of 12 gives MinorVersion 12.
            var firmwareVersions = fwp.Split('-');
            var majorVersion = int.Parse(firmwareVersions[2]);
            var minorVersion = int.Parse(firmwareVersions[3]);

            version = new FirmwarePackageVersion
               {
                   MajorVersion = majorVersion,
                   MinorVersion = minorVersion,
               };

               return version;
        }
    }
}
