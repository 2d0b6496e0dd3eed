namespace Business.Enums
{
    /// <summary>
    /// Numbered from 1 and counting up by one, so ROCOF is 13. No member is 0, so
    /// default(CountrySettings) has no name.
    /// </summary>
    public enum CountrySettings
    {
        ActualVoltageCutOff = 1,
        ActualFrequencyCutOff,
        AverageVoltageCutOff,
        OuterConductorCutOff,
        FaultRideThrough,
        PowerReductionAtOverFrequency,
        IncreaseFactor1,
        IncreaseFactor2,
        IncreaseFactor3,
        ReturnFrequencyRange,
        WaitingPeriod,
        PowerReductionAtOverVoltage,
        ROCOF
    }
}
