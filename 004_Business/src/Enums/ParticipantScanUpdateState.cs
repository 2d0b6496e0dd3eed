namespace Business.Enums
{
    /// <summary>
    /// State of the participant scan, as the device writes it in the mainState and subState elements.
    /// </summary>
    public enum ParticipantScanUpdateState
    {
        StateInit,
        StateNMTSend,
        StateWaitLSSScanDone,
        StateWaitConfigDone,
        StateResetConfig,
        StateSaveConfig,
        StateSave,
        StateStartMonitoring,
        StateReady
    }
}
