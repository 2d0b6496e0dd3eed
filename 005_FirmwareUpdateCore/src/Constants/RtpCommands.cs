/*
 * Holds the command-text templates for firmware updates, whose numbered placeholders callers fill
 * in, so each command's wording is kept in one place.
 */
namespace FirmwareUpdateCore.Constants
{
    public static class RtpCommands
    {
        public const string UploadFirmwarePackage = "DORBETEC.Update_UploadFirmwarePackage {0},{1},<{2}>";

        /// <summary>
        /// {2} comes straight after the closing quote, so any extra argument must include its own
        /// separator.
        /// </summary>
        public const string UpdateFirmwarePackage = "DORBETEC.Update_FirmwarePackage \"{0}\", \"/\", \"{1}\"{2}";

        public const string UpdateFirmwarePackage_Status = "DORBETEC.Update_FirmwarePackage_Status";

        public const string SetStringParameter = "DORBETEC.SetStringParameter {0},{1},{2}";

        public const string Reset = "DORBETEC.Reset {0}";
    }
}
