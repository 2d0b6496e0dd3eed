using Business.Managers;

namespace Business.ParameterAdapters
{
    /// <summary>
    /// A fraction the device holds (device value times decimal factor), shown in percent from 0 to 100.
    /// </summary>
    public class PercentParameterAdapter : SavingParameterAdapter
    {
        public PercentParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public PercentParameterAdapter(ushort parameterNumber) : this(parameterNumber, 0) { }

        public override string MeasurementUnit
        {
            get { return "%"; }
        }

        public override string FormatString
        {
            get { return "N1"; }
        }

        protected override void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter, false) * 100;
        }

        public override void Save(Connection connection)
        {
            ParameterManager.WriteParameterValue(connection, Parameter, ControlValue / 100);
        }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 100;
        }
    }

    /// <summary>
    /// A lock-in or lock-out threshold in percent.
    /// </summary>
    public class LockPercentParameterAdapter : PercentParameterAdapter
    {
        public LockPercentParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }
    }
}
