/*
 * Edits a parameter whose displayed decimals and limits follow the parameter's decimal factor.
 * Read calls ParameterManager.ReadInverterParameter directly, and the limits start at the full int
 * range until SetLimits narrows them.
 */
using Business.Managers;
using System;

namespace Business.ParameterAdapters
{
	public class IntParameterAdapter : SavingParameterAdapter
	{
		public IntParameterAdapter(ushort parameterNumber, byte index)
			: base(parameterNumber, index)
		{
			MinLimit = int.MinValue;
			MaxLimit = int.MaxValue;
		}

		public override string FormatString
		{
			get
			{
				if (Parameter != null)
				{
					// The absolute value of the level sets the decimals, so a level of -2 gives
					// "N2". Without a parameter, no decimals are shown.
					return "N" + System.Math.Abs((Parameter.Parameter.DecimalFactorLevel));
				}

				return "N0";
			}
		}

		public override void SetLimits()
		{
			var modbusValue = Parameter.Parameter.Boundaries.LowerLimit;
			// The type of LowerLimit decides the path for both bounds: boxed ints are cast
			// directly, strings are parsed, and any other type leaves the limits unchanged.
			if (modbusValue.GetType() == typeof(int))
			{
				MinLimit = (int)Parameter.Parameter.Boundaries.LowerLimit * Parameter.Parameter.DecimalFactor;
				MaxLimit = (int)Parameter.Parameter.Boundaries.UpperLimit * Parameter.Parameter.DecimalFactor;
			}
			else if (modbusValue.GetType() == typeof(string))
			{
				int intMin = int.MinValue;
				int intMax = int.MaxValue;

				// Each bound changes only if its own text parses, so an unparsable bound keeps its
				// earlier value, such as the int extreme set in the constructor.
				if (Int32.TryParse((string) modbusValue, out intMin))
				{
					MinLimit = intMin * Parameter.Parameter.DecimalFactor;
				}

				if (Int32.TryParse((string)Parameter.Parameter.Boundaries.UpperLimit, out intMax))
				{
					MaxLimit = intMax * Parameter.Parameter.DecimalFactor;
				}
			}
		}

		protected override void Read()
		{
			// With no parameter, ControlValue keeps its previous value.
			if (Parameter != null)
			{
				ControlValue = ParameterManager.ReadInverterParameter(Parameter, false);
			}
		}
	}
}
