namespace Business.Enums
{
    /// <summary>
    /// Whether a voltage is measured between two phases or between a phase and neutral.
    /// </summary>
    public enum VoltageType
    {
        PhaseToNeutral,
        PhaseToPhase
    }
}
