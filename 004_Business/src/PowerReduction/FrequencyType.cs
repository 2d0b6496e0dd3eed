namespace Business.PowerReduction
{
    /// <summary>
    /// How the device reduces power at over-frequency.
    /// </summary>
    public enum FrequencyType
    {
        BasedOnEqualFrequency,
        BasedOnLinear,
        BasedOnStepWiseLinear
    }
}
