/*
 * Edits a time value from 0 through 3600 with three decimals, leaving reading and saving to
 * SavingParameterAdapter.
 */
namespace Business.ParameterAdapters
{
	public class SecondsParameterAdapter : SavingParameterAdapter
	{
		public SecondsParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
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
