namespace Business.ParameterAdapters
{
    /// <summary>
    /// A measured AC voltage in volts.
    /// </summary>
    public class ActualVoltageParameterAdapter : ReadingParameterAdapter
    {
        public ActualVoltageParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public override string MeasurementUnit
        {
            get { return "V"; }
        }

        public override string FormatString
        {
            get { return "N1"; }
        }
    }

    /// <summary>
    /// A measured DC voltage in volts.
    /// </summary>
    public class DCVoltageParameterAdapter : ActualVoltageParameterAdapter
    {
        public DCVoltageParameterAdapter(ushort parameterNumber) : base(parameterNumber, 0) { }
    }

    /// <summary>
    /// A measured grid frequency in hertz.
    /// </summary>
    public class ActualFrequencyParameterAdapter : ReadingParameterAdapter
    {
        public ActualFrequencyParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public override string MeasurementUnit
        {
            get { return "Hz"; }
        }

        public override string FormatString
        {
            get { return "N2"; }
        }
    }

    /// <summary>
    /// A measured current in amperes.
    /// </summary>
    public class ActualCurrentParameterAdapter : ReadingParameterAdapter
    {
        public ActualCurrentParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public ActualCurrentParameterAdapter(ushort parameterNumber) : this(parameterNumber, 0) { }

        public override string MeasurementUnit
        {
            get { return "A"; }
        }

        public override string FormatString
        {
            get { return "N2"; }
        }
    }
}
