/*
 * Two enums give save states and failure reasons. In each, the second block of names are aliases
 * sharing the first block's numbers, so either spelling compares equal.
 */
namespace ALTEVEL.ImportExport
{
    public enum SaveState
    {
        /// <summary>
        /// Numbering starts at 1, so default(SaveState) is 0, which no member names.
        /// </summary>
        SavingNotStarted = 1,
        Saving = 2,
        DoneSuccesfuly = 3,
        DoneUnsuccesfulyCancelation = 4,
        DoneUnsuccesfulyNotConnected = 5,
        DoneUnsuccesfulyNotActivated = 6,
        DoneUnsuccesfulyFailToWriteParameter =7,
        DoneUnsuccesfulyConnectionLost = 8,
        DoneUnsuccesfulyWrongPassword = 9,
        // The names MultiMelriTro (008) uses, on the values of the same states.
        Waiting = SavingNotStarted,
        /// <summary>
        /// TO_BE_SAVED alone gets a new value, 10, beyond the 1 to 9 range.
        /// </summary>
        TO_BE_SAVED = 10,
        SAVING = Saving,
        SAVED = DoneSuccesfuly,
        SAVE_CANCELLED = DoneUnsuccesfulyCancelation,
        NOT_SAVED_NO_CONN = DoneUnsuccesfulyNotConnected,
        NOT_SAVED_NOT_ACTIVATED = DoneUnsuccesfulyNotActivated,
        NOT_SAVED_ERROR = DoneUnsuccesfulyFailToWriteParameter,
        NOT_SAVED_WRITE_ACCESS_ERROR = DoneUnsuccesfulyConnectionLost,
        NOT_SAVED_PASSWORD_ERROR = DoneUnsuccesfulyWrongPassword
    }
    public enum SaveFailReason
    {
        /// <summary>
        /// Here numbering starts at 0, so default(SaveFailReason) equals ConnectionLost.
        /// </summary>
        ConnectionLost = 0, 
        ParameterFailed = 1,
        SettingsPasswordFailed = 2,
        // The names MultiMelriTro (008) uses.
        WriteAccessError = ConnectionLost,
        ParameterError = ParameterFailed,
        PasswordFailed = SettingsPasswordFailed
    }
}
