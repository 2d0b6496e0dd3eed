namespace Business.Enums
{
    /// <summary>
    /// State of the participant (SCB) scan as the scan window shows it.
    /// </summary>
    public enum ScanState
    {
        Idle,
        Started,
        Busy
    }
}
