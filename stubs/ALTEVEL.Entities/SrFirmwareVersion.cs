// Stand-in for the ALTEVEL.Entities library.
using System;
using System.Text.RegularExpressions;

namespace ALTEVEL.Entities
{
    /// <summary>
    /// The version of the system controller (SR) firmware: its type (e.g. 200, 230) and its major.minor version.
    /// </summary>
    public class SrFirmwareVersion : FirmwareVersion
    {
        /// <summary>
        /// The SR firmware type, e.g. 200 or 230.
        /// </summary>
        public int SrTypeMajor { get; set; }

        /// <summary>
        /// Parses an SR version string whose first three numbers are type, major and minor, e.g. "SR200 V32.11".
        /// </summary>
        /// <exception cref="FormatException">The string holds fewer than three numbers.</exception>
        public static SrFirmwareVersion GetFirmwareVersionFromSrString(string srVersion)
        {
            var numbers = Regex.Matches(srVersion ?? string.Empty, @"\d+");
            if (numbers.Count < 3)
            {
                throw new FormatException("Unrecognized SR firmware version: " + srVersion);
            }

            return new SrFirmwareVersion
            {
                SrTypeMajor = int.Parse(numbers[0].Value),
                MajorVersion = int.Parse(numbers[1].Value),
                MinorVersion = int.Parse(numbers[2].Value)
            };
        }
    }
}
