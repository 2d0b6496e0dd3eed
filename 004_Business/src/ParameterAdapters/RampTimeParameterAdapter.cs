/*
 * Edits a time value with three decimals and writes ControlValue through
 * ParameterManager.WriteParameterValue.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class RampTimeParameterAdapter : SavingParameterAdapter
	{
		public RampTimeParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public override void Save(Connection connection)
		{
			ParameterManager.WriteParameterValue(connection, Parameter, ControlValue);
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			// The lower limit is fixed at 0; the upper limit comes from the base helper
			// GetMaxLimitBasedOnParameterDataType.
			MaxLimit = GetMaxLimitBasedOnParameterDataType();
		}

		public override string FormatString
		{
			get { return "N3"; }
		}
	}
}
