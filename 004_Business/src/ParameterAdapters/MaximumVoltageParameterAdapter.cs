/*
 * Shows the parameter value multiplied by 100 and divides it back before saving, so Read and Save
 * must stay inverse.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class MaximumVoltageParameterAdapter : SavingParameterAdapter
	{
		public MaximumVoltageParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		protected override void Read()
		{
			base.Read();
			// For example, a stored 1.5 shows as 150, so the limits of 100 to 200 cover stored
			// values of 1.0 to 2.0.
			ControlValue *= 100;
		}

		public override void Save(Connection connection)
		{
			ParameterManager.WriteParameterValue(connection, Parameter, ControlValue / 100);
		}

		public override void SetLimits()
		{
			MinLimit = 100;
			MaxLimit = 200;
		}

		public override string FormatString
		{
			get { return "N0"; }
		}
	}
}
