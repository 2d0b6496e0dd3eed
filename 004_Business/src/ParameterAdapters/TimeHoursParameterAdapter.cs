/*
 * Scaled time adapter that stores seconds, shows hours and rounds the displayed value down.
 */
using System;
using Cureos.Measures.Quantities;

namespace Business.ParameterAdapters
{
	public class TimeHoursParameterAdapter : ScaledParameterAdapter<Time>
	{
		public TimeHoursParameterAdapter(ushort parameterNumber, byte index)
			: base(parameterNumber, index, Time.Hour, Time.Second, "N0")
		{
		}

		public TimeHoursParameterAdapter(ushort parameterNumber)
			: this(parameterNumber, 0)
		{

		}

		protected override void UpdateScaledText()
		{
			if (IsNullScaledValue() || ControlValue.Equals(NullValue))
			{
				ScaledText = "-";
			}
			else
			{
                // For example, a ControlValue of 5400 seconds is 1.5 hours and shows as 1;
                // NullValue still shows a dash.
                ScaledText = Math.Floor(ScaledValue).ToString(FormatString, CultureLanguage);
			}
		}
	}
}
