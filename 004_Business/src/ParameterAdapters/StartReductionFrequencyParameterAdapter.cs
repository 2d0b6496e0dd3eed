/*
 * Edits a frequency in Hz from 0 through 100 with two decimals. Save copies ControlValue into the
 * SimpleParameterValue and writes it through connection.Inverter.WriteParameterValue, passing
 * 12000 unchanged; a Parameter of any other type makes the cast throw.
 */
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
	public class StartReductionFrequencyParameterAdapter : SavingParameterAdapter
	{
		public StartReductionFrequencyParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public StartReductionFrequencyParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			MaxLimit = 100;
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override string MeasurementUnit
		{
			get
			{
				return "Hz";
			}
		}

		public override void Save(Connection connection)
		{
			var simpleParameter = (SimpleParameterValue)Parameter;
			simpleParameter.Value = ControlValue;
			connection.Inverter.WriteParameterValue(Parameter, 12000);
		}
	}
}
