/*
 * Edits a frequency limited to 40 through 70 with two decimals; ParameterAdapterTypes creates it
 * for id 1206 at index 0 or 1. Save puts ControlValue into the SimpleParameterValue and sends it
 * through connection.Inverter.
 */
using ComDLL.Device.DeviceParameters;
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class ReturnFrequencyParameterAdapter : SavingParameterAdapter
	{
		public ReturnFrequencyParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}
		public override void SetLimits()
		{
			MinLimit = 40;
			MaxLimit = 70;
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override void Save(Connection connection) 
		{
			var simpleParameter = (SimpleParameterValue)Parameter;
			simpleParameter.Value = ControlValue;
			connection.Inverter.WriteParameterValue(Parameter, 12000);
		}
	}
}
