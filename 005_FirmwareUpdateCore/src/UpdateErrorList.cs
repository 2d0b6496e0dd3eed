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
            { 1, "The firmware package on the device is empty or damaged" },
            { 2, "The firmware package was not found on the device" },
            { 3, "A firmware burn is already in progress" },
        };
    }
}
