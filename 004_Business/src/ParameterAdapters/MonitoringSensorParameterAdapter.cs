/*
 * Edits a sensor value shown with one decimal; SetLimits allows the full float range.
 */
namespace Business.ParameterAdapters
{
	public class MonitoringSensorParameterAdapter : SavingParameterAdapter
	{
		public MonitoringSensorParameterAdapter(ushort parameterNumber, byte index)
			: base(parameterNumber, index)
		{
		}

		public override string FormatString
		{
			get
			{
				return "N1";
			}
		}

		public override void SetLimits()
		{
			MinLimit = float.MinValue;
			MaxLimit = float.MaxValue;
		}
	}
}
