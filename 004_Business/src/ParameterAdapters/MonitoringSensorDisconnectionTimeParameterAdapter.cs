/*
 * Edits a sensor time value with three decimals; SetLimits opens the full float range, so there is
 * no practical limit.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class MonitoringSensorDisconnectionTimeParameterAdapter : SavingParameterAdapter
	{
		public MonitoringSensorDisconnectionTimeParameterAdapter(ushort parameterNumber, byte index)
			: base(parameterNumber, index)
		{
		}

		public override string FormatString
		{
			get
			{
				return "N3";
			}
		}

		public override void SetLimits()
		{
			MinLimit = float.MinValue;
			MaxLimit = float.MaxValue;
		}
	}
}
