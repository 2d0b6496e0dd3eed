namespace Business.Enums
{
    /// <summary>
    /// State of the device before an entry of its error log, as the device numbers it.
    /// </summary>
    public enum InverterState
    {
        NO_DATA,
        INITIALIZATION,
        READY,
        ACTIVATION,
        RUN,
        GENERATED,
        RAMP_BACK_TO_ZERO,
        SWITCHED_OFF,
        BREAK,
        FAULT
    }
}
