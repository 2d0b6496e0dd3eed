namespace ALTEVEL.ImportExport
{
    public enum SaveState
    {
        /// <summary>
        /// Values start at 1, so a default SaveState of zero is not a named state.
        /// </summary>
        SavingNotStarted = 1,
        Saving = 2,
        DoneSuccesfuly = 3,
        DoneUnsuccesfulyCancelation = 4,
        DoneUnsuccesfulyNotConnected = 5,
        DoneUnsuccesfulyNotActivated = 6,
        DoneUnsuccesfulyFailToWriteParameter =7,
        DoneUnsuccesfulyConnectionLost = 8,
        DoneUnsuccesfulyWrongPassword = 9
    }
    /// <summary>
    /// This starts at zero, unlike SaveState, so its values do not line up with SaveState numbers.
    /// </summary>
    public enum SaveFailReason
    {
        ConnectionLost = 0, 
        ParameterFailed = 1,
        SettingsPasswordFailed = 2

    }
}
