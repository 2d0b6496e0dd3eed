using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using log4net;

namespace Business.ParameterAdapters
{
    /// <summary>
    /// Shows one element of a device parameter: its value (raw value times decimal factor) and the
    /// limits it may take. The limits are set once after each read, from the first value.
    /// </summary>
    public abstract class ReadingParameterAdapter : IParameterAdapter, INotifyPropertyChanged
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected ushort parameterNumber;
        protected ushort index;

        private readonly bool isDeviceParameter;
        private double controlValue;
        private double minLimit;
        private double maxLimit;
        private bool isVisible = true;

        /// <summary>
        /// An adapter that stands for no device parameter.
        /// </summary>
        protected ReadingParameterAdapter()
        {
            NullValue = double.MinValue;
            AllowNullValue = true;
            AllowVisibleNullValue = true;
            CultureLanguage = CultureInfo.CurrentCulture;
        }

        protected ReadingParameterAdapter(ushort parameterNumber, ushort index) : this()
        {
            this.parameterNumber = parameterNumber;
            this.index = index;
            isDeviceParameter = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The parameter element as read last from the device; null before the first read.
        /// </summary>
        public ParameterValue Parameter { get; protected set; }

        public virtual double ControlValue
        {
            get { return controlValue; }
            set
            {
                if (MustUpdateParameterLimits(value))
                {
                    SetLimits();
                    AllowValuesLimitsChange = false;
                }

                if (controlValue.Equals(value))
                {
                    return;
                }

                controlValue = value;
                RaisePropertyChanged("ControlValue");
            }
        }

        /// <summary>
        /// The value as read; compared with ControlValue to find edits.
        /// </summary>
        public double InitialValue { get; set; }

        public double MinLimit
        {
            get { return minLimit; }
            set
            {
                minLimit = value;
                RaisePropertyChanged("MinLimit");
            }
        }

        public double MaxLimit
        {
            get { return maxLimit; }
            set
            {
                maxLimit = value;
                RaisePropertyChanged("MaxLimit");
            }
        }

        /// <summary>
        /// The value that stands for "no value".
        /// </summary>
        public double NullValue { get; set; }

        public bool AllowNullValue { get; set; }

        public bool AllowVisibleNullValue { get; set; }

        /// <summary>
        /// Whether the next value set renews the limits (true after each read).
        /// </summary>
        public bool AllowValuesLimitsChange { get; set; }

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The culture values are formatted in.
        /// </summary>
        public CultureInfo CultureLanguage { get; set; }

        public virtual string FormatString
        {
            get { return "N0"; }
        }

        public virtual string MeasurementUnit
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The step of one unit in the last decimal that FormatString shows.
        /// </summary>
        public virtual double Increment
        {
            get { return Math.Pow(10, -int.Parse(FormatString.Substring(1), CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Reads the parameter from the device the program connected to last.
        /// </summary>
        public void ReadValue()
        {
            ReadValue(Connection.Current);
        }

        /// <summary>
        /// Reads the parameter from the connection's device.
        /// </summary>
        public void ReadValue(Connection connection)
        {
            if (isDeviceParameter)
            {
                Parameter = ParameterManager.GetParameterValue(connection, parameterNumber, index);
            }

            AllowValuesLimitsChange = true;
            Read();
            InitialValue = ControlValue;
            // The setter raises nothing for a value equal to the one held (such as the first 0),
            // yet listeners must learn of every read.
            RaisePropertyChanged("ControlValue");
        }

        /// <summary>
        /// Limits from the parameter's boundaries, times its decimal factor.
        /// </summary>
        public virtual void SetLimits()
        {
            MinLimit = Convert.ToDouble(Parameter.Parameter.Boundaries.LowerLimit, CultureInfo.InvariantCulture) * Parameter.Parameter.DecimalFactor;
            MaxLimit = Convert.ToDouble(Parameter.Parameter.Boundaries.UpperLimit, CultureInfo.InvariantCulture) * Parameter.Parameter.DecimalFactor;
        }

        /// <summary>
        /// Sets ControlValue from the parameter read last.
        /// </summary>
        protected virtual void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter);
        }

        protected bool MustUpdateParameterLimits(double value)
        {
            return AllowValuesLimitsChange && Parameter != null && !(AllowNullValue && value.Equals(NullValue));
        }

        /// <summary>
        /// The largest value of the parameter's data type, times its decimal factor.
        /// </summary>
        protected double GetMaxLimitBasedOnParameterDataType()
        {
            object upperLimit = Parameter.Parameter.Boundaries.UpperLimit;
            var maxValue = upperLimit.GetType().GetField("MaxValue", BindingFlags.Public | BindingFlags.Static);
            return Convert.ToDouble(maxValue.GetValue(null), CultureInfo.InvariantCulture) * Parameter.Parameter.DecimalFactor;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
