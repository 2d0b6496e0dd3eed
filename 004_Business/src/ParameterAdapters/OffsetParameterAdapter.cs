/*
 * Edits an offset across the full int range and saves ControlValue unchanged through
 * ParameterManager.WriteSimpleParameter.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class OffsetParameterAdapter : SavingParameterAdapter
	{
		public OffsetParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public override void Save(Connection connection)
		{
			ParameterManager.WriteSimpleParameter(connection, Parameter, ControlValue);
		}

		public override void SetLimits()
		{
			MinLimit = int.MinValue;
			MaxLimit = int.MaxValue;
		}
	}
}
