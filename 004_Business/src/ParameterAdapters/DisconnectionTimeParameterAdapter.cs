/*
 * Edits a time value limited to 0 through 3600 and shown with three decimals. Save sends
 * ControlValue unchanged through ParameterManager.WriteParameterValue.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class DisconnectionTimeParameterAdapter : SavingParameterAdapter
	{
		public DisconnectionTimeParameterAdapter(ushort parameterNumber, ushort index)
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
			MaxLimit = 3600;
		}

		public override string FormatString
		{
			get { return "N3"; }
		}
	}
}
