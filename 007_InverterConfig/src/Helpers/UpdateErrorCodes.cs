using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    /// <summary>
    /// Class for update error codes.
    /// </summary>
    public class UpdateErrorCodes : ErrorCodes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateErrorCodes"/> class.
        /// </summary>
        public UpdateErrorCodes()
        {
            // Same codes as the self-test table, but 2 and 3 carry different meanings here.
            errors.Add(0, SelftestWindow.MiscellaneousError);
            errors.Add(1, SelftestWindow.InverterInitializing);
            errors.Add(2, SelftestWindow.SelftestNeverStarted);
            errors.Add(3, SelftestWindow.SelftestAborted);
            // Unlike the start table, -1 maps to an unknown-code message.
            errors.Add(-1, SelftestWindow.UnknownErrorCode);
        }
    }
}
