namespace Business.Enums
{
    /// <summary>
    /// Values are set explicitly and are not consecutive: 0, 255 and 1024.
    /// </summary>
    public enum SpecialMonitoringFunctions
    {
        StandardSensorInput = 0,
        ArcFaultDetector = 255,
        OVGR = 1024
    }
}
