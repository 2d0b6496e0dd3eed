/*
 * Edits a frequency limited to -50 through 0 with two decimals. Save puts ControlValue into the
 * SimpleParameterValue and writes it through connection.Inverter.WriteParameterValue.
 */
using Business.Managers;
using ComDLL.Device.DeviceParameters;

namespace Business.ParameterAdapters
{
	public class MinimumFrequencyParameterAdapter : SavingParameterAdapter
	{
		/// <summary>
		/// The upper limit is 0 and the lower limit is -50, so only zero or negative values fit the
		/// range.
		/// </summary>
		private const short MIN_FREQUENCY_UPPER_LIMIT = 0;
		private const short MIN_FREQUENCY_LOWER_LIMIT = -50;

		
		public MinimumFrequencyParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}
		public override void SetLimits()
		{
			MinLimit = MIN_FREQUENCY_LOWER_LIMIT;
			MaxLimit = MIN_FREQUENCY_UPPER_LIMIT;
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override void Save(Connection connection)
		{
			// Parameter must be a SimpleParameterValue, or the cast throws.
			var simpleParameter = (SimpleParameterValue)Parameter;
			simpleParameter.Value = ControlValue;
			connection.Inverter.WriteParameterValue(Parameter, 12000);
		}
	}
}
