namespace Business.DeviceCapabilities
{
    /// <summary>
    /// A grid monitoring function of the device, one monitoring tab each. Callers use two sets of
    /// names; the members that mean the same tab are the same value.
    /// </summary>
    public enum GridOptions
    {
        ActualVoltageCutoff = 0,
        VoltageMonitoring = ActualVoltageCutoff,
        ActualFrequencyCutoff = 1,
        FrequencyMonitoring = ActualFrequencyCutoff,
        AverageVoltageMonitoring = 2,
        PhaseToPhaseVoltageMonitoring = 3,
        PhaseToPhaseGrid = PhaseToPhaseVoltageMonitoring,
        FaultRideThroughCutoff = 4,
        FaultRideThrough = FaultRideThroughCutoff,
        PowerReductionCutoff = 5,
        PowerReduction = PowerReductionCutoff,
        PowerReductionOverFrequency = 6,
        PowerReductionOverVoltage = 7,
        RocofCutoff = 8,
        FeedInConditionsForStartup = 9,
        PowerRamp = 10,

        /// <summary>The reactive power tab, which every device shows.</summary>
        ReactivePower = 11
    }
}
