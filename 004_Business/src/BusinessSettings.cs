namespace Business
{
    /// <summary>
    /// Settings of the business layer that the program sets from its command line.
    /// </summary>
    public class BusinessSettings
    {
        private static readonly BusinessSettings DefaultInstance = new BusinessSettings();

        /// <summary>
        /// The settings in use.
        /// </summary>
        public static BusinessSettings Default
        {
            get { return DefaultInstance; }
        }

        /// <summary>
        /// Whether the program speaks USS (standard protocol) rather than plain RTP; the same
        /// setting as Connection.UseStandard.
        /// </summary>
        public bool UseStandardProtocol
        {
            get { return Connection.UseStandard; }
            set { Connection.UseStandard = value; }
        }
    }
}
