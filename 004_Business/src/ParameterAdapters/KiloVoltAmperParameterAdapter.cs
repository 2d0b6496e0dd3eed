/*
 * Holds a value limited to plus or minus a given maximum. Read sets it to 0 instead of reading a
 * parameter, and the empty SetLimits keeps the constructor's limits.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class KiloVoltAmperParameterAdapter : SavingParameterAdapter
	{
		public KiloVoltAmperParameterAdapter(double maxValueLimit)
		{
			MaxLimit = maxValueLimit;
			MinLimit = -maxValueLimit;
		}

		protected override void Read()
		{
			ControlValue = 0;
		}

		public override void SetLimits()
		{ }

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override double Increment
		{
			get
			{
				// A step of 0.01 matches the two decimals of FormatString.
				return 0.01;
			}
		}
	}
}
