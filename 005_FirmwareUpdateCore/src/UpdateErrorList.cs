using System.Collections.Generic;

namespace FirmwareUpdateCore
{
    /// <summary>
    /// Texts of the error codes that the device reports in its update status.
    /// </summary>
    public static class UpdateErrorList
    {
        /// <summary>
        /// Error code to text.
        /// </summary>
        public static Dictionary<int, string> errorList = new Dictionary<int, string>
        {
            { 1, "Firmware package not found on the device" },
            { 2, "Firmware package is damaged (checksum error)" },
            { 3, "Firmware package does not fit this device type" },
            { 4, "Not enough memory for the firmware package" },
            { 5, "Writing the firmware to flash failed" },
        };
    }
}
