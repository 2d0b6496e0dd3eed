namespace Business.Enums
{
    /// <summary>
    /// What the program does once the device has rebooted.
    /// </summary>
    public enum ActionAfterReboot
    {
        OpenNewConnection,
        Reconnect,
        Disconnect
    }
}
