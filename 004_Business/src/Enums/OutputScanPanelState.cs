namespace Business.Enums
{
    /// <summary>
    /// Kind of a line in the participant scan panel.
    /// </summary>
    public enum OutputScanPanelState
    {
        Info,
        Error,
        Started
    }
}
