namespace Business.Enums
{
    /// <summary>
    /// State of the participant (SCB) scan as the scan window shows it. The view model sets Started,
    /// the window reads Busy: both name the running scan.
    /// </summary>
    public enum ScanState
    {
        Idle,
        Started,
        Busy = Started
    }
}
