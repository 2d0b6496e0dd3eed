namespace InverterConfig.UI.ReactivePower
{
    /// <summary>
    /// Used to pass arguments, when opening the hysteresis plot. 
    /// </summary>
    public class HysteresisChartArguments
    {
        /// <summary>
        /// The High, Neutral and Low values are plotted on Y, and the four thresholds are plotted
        /// on X.
        /// </summary>
        public int HighValue { get; set; }
        public int NeutralValue { get; set; }
        public int LowValue { get; set; }
        public uint LowValueOnTreshold { get; set; }
        public uint LowValueOffTreshold { get; set; }
        public uint HighValueOnTreshold { get; set; }
        public uint HighValueOffTreshold { get; set; }
    }
}
