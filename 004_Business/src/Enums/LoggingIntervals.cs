namespace Business.Enums
{
    /// <summary>
    /// The intervals the device's data logger can record at; each value is the interval in
    /// seconds.
    /// </summary>
    public enum LoggingIntervals : uint
    {
        OneMinute = 60,
        FiveMinutes = 300,
        TenMinutes = 600,
        FifteenMinutes = 900
    }
}
