namespace MultiMelriTro.Constants
{
    /// <summary>
    /// Settings that hold for the whole program run.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>
        /// Gets whether master mode is on (every inverter counts as activated); nothing turns it on.
        /// </summary>
        public static bool IsMasterModeOn { get; }
    }
}
