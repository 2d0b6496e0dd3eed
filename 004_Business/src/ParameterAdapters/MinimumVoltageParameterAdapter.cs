/*
 * Shows the parameter value times 100 and saves ControlValue divided by 100, so Save mirrors Read.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class MinimumVoltageParameterAdapter : SavingParameterAdapter
	{
		public MinimumVoltageParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		protected override void Read()
		{
			base.Read();
			// For example, a stored 0.8 shows as 80, so the limits of 0 to 100 cover stored values
			// of 0 to 1.0.
			ControlValue *= 100;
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

		public override string FormatString
		{
			get { return "N0"; }
		}
	}
}
