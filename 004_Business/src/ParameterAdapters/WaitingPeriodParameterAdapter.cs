/*
 * Edits a waiting period from 0 through 900 with three decimals. Both constructors share these
 * limits, and reading and saving are left to SavingParameterAdapter.
 */
namespace Business.ParameterAdapters
{
	public class WaitingPeriodParameterAdapter : SavingParameterAdapter
	{
		public WaitingPeriodParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public WaitingPeriodParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			MaxLimit = 900;
		}

		public override string FormatString
		{
			get { return "N3"; }
		}
	}
}
