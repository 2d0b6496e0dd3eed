/*
 * Keeps a device value in a fixed metric unit while showing and editing it in a chosen display
 * unit. ControlValue holds the metric amount, which Read fills through the swappable ReadDelegate
 * and Save writes. _scaledValue holds the same quantity as a Measure, and ScaledValue expresses it
 * in ScalingUnit. Setting either side updates the other and refreshes ScaledText, and two flags
 * stop that update from looping back.
 */
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using Cureos.Measures;
using System;

namespace Business.ParameterAdapters
{
    public class ScaledParameterAdapter<T> : SavingParameterAdapter where T : struct, IQuantity<T>
    {
		/// <summary>
		/// This is false only while ScaledValue pushes a converted amount into ControlValue, so the
		/// ControlValue setter doesn't convert it a second time.
		/// </summary>
		private bool controlValueShouldUpdateScaledValue = true;

        private Measure<T> _scaledValue;

        /// <summary>
        /// This is true only while ControlValue feeds ScaledValue, which tells the setter that the
        /// amount is in MetricScalingUnit rather than ScalingUnit.
        /// </summary>
        private bool _scaledValueUpdatedFromControlValue = false;

        private readonly string _formatString;

        private IUnit<T> _scalingUnit;

		/// <summary>
		/// Read calls whatever this field holds, so callers can swap in SimpleReadDelegate or their
		/// own reader.
		/// </summary>
		public Action ReadDelegate; 


        public ScaledParameterAdapter(ushort parameterNumber, ushort index, IUnit<T> scalingUnit, IUnit<T> metricScalingUnit, string formatString) : base(parameterNumber, index)
        {
            ScalingUnit = scalingUnit;
            // The scaled value starts as 0 in the display unit.
            _scaledValue = new Measure<T>(0.0, this.ScalingUnit);
            AllowVisibleNullValue = false;
            MetricScalingUnit = metricScalingUnit;
            _formatString = formatString;
            ReadDelegate = DefaultReadDelegate;
        }

		public Action DefaultReadDelegate
		{
			get
			{
				return () => 
				{ 
					ControlValue = ParameterManager.ReadInverterParameter(Parameter, true);
				};
			}
		}

		public Action SimpleReadDelegate
		{
			get
			{
				return () =>
				{
					// The stored Value is unboxed straight to int, so it must hold a boxed int.
					ControlValue = (int)((SimpleParameterValue)Parameter).Value;
				};
			}
		} 

        public override string MeasurementUnit
        {
            get
            {
				return ScalingUnit.Symbol;
            }
        }

        public override string FormatString
        {
            get
            {
                return _formatString;
            }
        }

        protected override void Read()
        {
			ReadDelegate();
        }

        public IUnit<T> ScalingUnit
        {
            get
            {
                return _scalingUnit;
            }
            set
            {
                // Only the display unit changes. The stored measure keeps its own unit, so
                // ScaledValue and the text are re-expressed in the new unit, and MeasurementUnit
                // changes because it reads this unit's symbol.
                _scalingUnit = value;
                RaisePropertyChanged("ScalingUnit");
                UpdateScaledText();
                RaisePropertyChanged("MeasurementUnit");
            }
        }

        public IUnit<T> MetricScalingUnit
        {
            get;
            private set;
        }

        public double ScaledValue
        {
            get
            {
                return _scaledValue[ScalingUnit].Amount;
            }
            set
            {
                if (_scaledValueUpdatedFromControlValue)
                {
                    // This branch runs when the ControlValue setter makes the call: the amount is
                    // already metric, and ControlValue needs no update.
                    _scaledValue = new Measure<T>(value, MetricScalingUnit);
                }
                else
                {
                    // This branch runs for outside callers. For example, with Celsius as the
                    // metric unit and Fahrenheit for display, setting 212 stores 212 °F and sets
                    // ControlValue to 100.
                    _scaledValue = new Measure<T>(value, ScalingUnit);
					controlValueShouldUpdateScaledValue = false;
                    this.ControlValue = _scaledValue[MetricScalingUnit].Amount;
					controlValueShouldUpdateScaledValue = true; 
                }

                RaisePropertyChanged("ScaledValue");
				UpdateScaledText();
            }
        }

        private string _scaledText;
        public string ScaledText
        {
            get
            {
                return _scaledText;
            }
            set
            {
                _scaledText = value;
                RaisePropertyChanged("ScaledText");
            }
        }

        public override double ControlValue
        {
            get
            {
                return base.ControlValue;
            }
            set
            {

				base.ControlValue = value;

				// Without a scaling unit the measure can't be rebuilt, so only the base value
				// changes.
				if (ScalingUnit != null && controlValueShouldUpdateScaledValue)
				{ 
					_scaledValueUpdatedFromControlValue = true;
					this.ScaledValue = value;
					_scaledValueUpdatedFromControlValue = false;
				}
            }
        }

        protected virtual void UpdateScaledText()
        {
			// A dash is shown when ControlValue equals NullValue.
			if (IsNullScaledValue() || ControlValue.Equals(NullValue))
			{
				ScaledText = "-";
			}
			else
			{
                ScaledText = ScaledValue.ToString(this.FormatString, this.CultureLanguage);
			}
        }

        protected bool IsNullScaledValue()
        {
			return ReferenceEquals(_scaledValue, null);
        }

        public override void SetLimits()
        {
            // The limits span every double, so no range applies in either unit.
            MinLimit = double.MinValue;
            MaxLimit = double.MaxValue;
        }

        public override void Save(Connection connection)
        {
            // ControlValue is in the metric unit, so the device receives metric amounts whatever
            // the display unit.
            ParameterManager.WriteSimpleParameter(connection, Parameter, ControlValue);
        }
    }
}
