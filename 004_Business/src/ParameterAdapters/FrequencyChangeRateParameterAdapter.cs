/*
 * Edits a rate of frequency change in Hz/s with two decimals. SetLimits narrows the range to the
 * parameter's boundaries scaled by its decimal factor.
 */
namespace Business.ParameterAdapters
{
	public class FrequencyChangeRateParameterAdapter : SavingParameterAdapter
	{
		public FrequencyChangeRateParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
			// Only this constructor presets the full uint range; the single-argument constructor
			// leaves the limits to SetLimits.
			MinLimit = uint.MinValue;
			MaxLimit = uint.MaxValue;
		}

		public FrequencyChangeRateParameterAdapter(ushort parameterNumber)
			: base(parameterNumber, 0)
		{
		}

		public override void SetLimits()
		{
			// When no parameter is loaded, the limits stay as they were.
			if (Parameter != null && Parameter.Parameter != null)
			{
				string lowerLimitString = Parameter.Parameter.Boundaries.LowerLimit.ToString();
				string upperLimitString = Parameter.Parameter.Boundaries.UpperLimit.ToString();

				// A blank boundary falls back to the uint extreme; otherwise the text is parsed
				// and scaled, so "500" with a DecimalFactor of 0.01 gives 5. Negative or
				// non-numeric text makes uint.Parse throw.
				MinLimit =
					(uint) ((string.IsNullOrWhiteSpace(lowerLimitString) ? uint.MinValue : uint.Parse(lowerLimitString)) *
					        Parameter.Parameter.DecimalFactor);
				MaxLimit =
					(uint) ((string.IsNullOrWhiteSpace(upperLimitString) ? uint.MaxValue : uint.Parse(upperLimitString)) *
					        Parameter.Parameter.DecimalFactor);
			}
		}

		public override string FormatString
		{
			get { return "N2"; }
		}

		public override string MeasurementUnit
		{
			get
			{
				return "Hz/s";
			}
		}
	}
}
