/*
 * Edits a frequency limited to 0 through 50 with two decimals. Save puts ControlValue into the
 * SimpleParameterValue and sends it through connection.Inverter.WriteParameterValue.
 */
using Business.Managers;
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
	public class MaximumFrequencyParameterAdapter : SavingParameterAdapter
	{
		private const short MAX_FREQUENCY_LOWER_LIMIT = 0;
		private const short MAX_FREQUENCY_UPPER_LIMIT = 50;
		
		public MaximumFrequencyParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}
		public override void SetLimits()
		{
			MinLimit = MAX_FREQUENCY_LOWER_LIMIT;
			MaxLimit = MAX_FREQUENCY_UPPER_LIMIT;
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override void Save(Connection connection)
		{
			// The cast throws InvalidCastException unless Parameter is a SimpleParameterValue. The
			// 12000 is passed unchanged to the write call.
			var simpleParameter = (SimpleParameterValue)Parameter;
			simpleParameter.Value = ControlValue;
			connection.Inverter.WriteParameterValue(Parameter, 12000);
		}
	}
}
