/*
 * Percent adapter whose limits come from the parameter's boundaries, scaled by its decimal factor
 * and then by 100.
 */
namespace Business.ParameterAdapters
{
	public class PercentVariableLimitsParameterAdapter : PercentParameterAdapter
	{
		public PercentVariableLimitsParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public PercentVariableLimitsParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		public override void SetLimits()
		{
			// The boundaries must be boxed floats. For example, 0.9 with a DecimalFactor of 1
			// gives a limit of 90.
			MinLimit = (float)Parameter.Parameter.Boundaries.LowerLimit * Parameter.Parameter.DecimalFactor * 100;
			MaxLimit = (float)Parameter.Parameter.Boundaries.UpperLimit * Parameter.Parameter.DecimalFactor * 100;
		}
	}
}
