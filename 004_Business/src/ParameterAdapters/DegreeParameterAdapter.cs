/*
 * Edits an angle parameter. The value goes to the device through
 * ParameterManager.WriteParameterValue, and the editable range comes from the parameter's own
 * boundaries scaled by its decimal factor. Values show with two decimals and a degree sign.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class DegreeParameterAdapter : SavingParameterAdapter
	{
		public DegreeParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public DegreeParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{
		}

		public override void Save(Connection connection)
		{
			ParameterManager.WriteParameterValue(connection, Parameter, ControlValue);
		}

		public override void SetLimits()
		{
			// Both boundaries need non-blank text for the range to apply. For example, short
			// boundaries of -1800 and 1800 with a DecimalFactor of 0.1 give limits of -180 and
			// 180.
			if (!string.IsNullOrWhiteSpace(Parameter.Parameter.Boundaries.LowerLimit.ToString()) &&
			    !string.IsNullOrWhiteSpace(Parameter.Parameter.Boundaries.UpperLimit.ToString()))
			{
				// The cast binds to the boundary before the multiply, so the boundary must be a
				// boxed short.
				MinLimit = (short)Parameter.Parameter.Boundaries.LowerLimit * Parameter.Parameter.DecimalFactor;
				MaxLimit = (short)Parameter.Parameter.Boundaries.UpperLimit * Parameter.Parameter.DecimalFactor;
			}
			else
			{
				// Without usable boundaries, both limits are set to 0.
				MinLimit = 0;
				MaxLimit = 0;
			}
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override string MeasurementUnit
		{
			get { return "°"; }
		}
	}
}
