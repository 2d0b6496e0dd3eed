namespace Business.ParameterAdapters
{
    /// <summary>
    /// An unsigned 16-bit parameter: device value times decimal factor, limits from the device.
    /// </summary>
    public class UshortParameterAdapter : SavingParameterAdapter
    {
        public UshortParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public UshortParameterAdapter(ushort parameterNumber) : this(parameterNumber, 0) { }
    }

    /// <summary>
    /// An unsigned 32-bit parameter: device value times decimal factor, limits from the device.
    /// </summary>
    public class UintParameterAdapter : SavingParameterAdapter
    {
        public UintParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public UintParameterAdapter(ushort parameterNumber) : this(parameterNumber, 0) { }
    }

    /// <summary>
    /// A byte parameter: device value times decimal factor, limits from the device.
    /// </summary>
    public class ByteParameterAdapter : SavingParameterAdapter
    {
        public ByteParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public ByteParameterAdapter(ushort parameterNumber) : this(parameterNumber, 0) { }
    }

    /// <summary>
    /// A signed 16-bit parameter: device value times decimal factor, limits from the device.
    /// </summary>
    public class ShortParameterAdapter : SavingParameterAdapter
    {
        public ShortParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }
    }

    /// <summary>
    /// A floating point parameter, shown with two decimals; limits from the device.
    /// </summary>
    public class FloatParameterAdapter : SavingParameterAdapter
    {
        public FloatParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public override string FormatString
        {
            get { return "N2"; }
        }
    }

    /// <summary>
    /// A parameter of any number type that has no adapter of its own.
    /// </summary>
    public class UnknownParameterAdapter : SavingParameterAdapter
    {
        public UnknownParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }
    }

    /// <summary>
    /// The device's RS485 (USS) bus address; limits from the device.
    /// </summary>
    public class UssAddressParameterAdapter : SavingParameterAdapter
    {
        public UssAddressParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }
    }

    /// <summary>
    /// The data logger's logging interval.
    /// </summary>
    public class DataLoggerUshortParameterAdapter : UshortParameterAdapter
    {
        public DataLoggerUshortParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }
    }

    /// <summary>
    /// A connection (waiting) time in seconds; limits from the device.
    /// </summary>
    public class ConnectionTimeParameterAdapter : SavingParameterAdapter
    {
        public ConnectionTimeParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index) { }

        public override string MeasurementUnit
        {
            get { return "s"; }
        }
    }
}
