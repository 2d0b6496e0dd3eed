namespace Business
{
    /// <summary>
    /// Numbers of the device parameters that the grid settings views name.
    /// </summary>
    public static class PDParamEnum
    {
        public const ushort MinimumVoltageOptParam = 170;
        public const ushort MinimumVoltageDisconnectionTimeOptParam = 171;
        public const ushort MaximumVoltageOptParam = 172;
        public const ushort MaximumVoltageDisconnectionTimeOptParam = 173;
        public const ushort OverFrequencyStartEvent = 177;
        public const ushort OverFrequencyStopEvent = 178;
        public const ushort OverFrequencyRampRate = 179;
        public const ushort RampTimeParam = 182;
        public const ushort OverFrequencyRampBack = 185;
        public const ushort OverFrequencyRampStart = 186;
        public const ushort LockingSetting = 192;
        public const ushort ReductionGradient = 193;
    }
}
