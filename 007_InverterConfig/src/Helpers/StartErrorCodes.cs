using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    /// <summary>
    /// Class for startself-test error codes.
    /// </summary>
    public class StartErrorCodes : ErrorCodes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartErrorCodes"/> class.
        /// </summary>
        public StartErrorCodes()
        {
            // Code 0 and the fallback key -1 map to the same miscellaneous message.
            errors.Add(0, SelftestWindow.MiscellaneousError);
            errors.Add(1, SelftestWindow.InverterInitializing);
            errors.Add(2, SelftestWindow.SelftestRunning);
            errors.Add(3, SelftestWindow.SelftestNotAvailable);
            // -1 serves as the catch-all entry for this table.
            errors.Add(-1, SelftestWindow.MiscellaneousError);
        }
    }
}
