/*
 * Edits a percentage that may use a caller-supplied decimal factor in place of the parameter's
 * own. Read and FormatString both branch on whether that factor was given.
 */
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using System;

namespace Business.ParameterAdapters
{
	public class PercentCustomParameterAdapter : SavingParameterAdapter
	{
		/// <summary>
		/// double.MinValue marks that no custom factor was given; passing it to the constructor has
		/// the same effect.
		/// </summary>
		private double customDecimalFactor = double.MinValue;

		public PercentCustomParameterAdapter(ushort parameterNumber, double customDecimalFactor)
			: base(parameterNumber, 0)
		{
			this.customDecimalFactor = customDecimalFactor;
			// These limits hold until SetLimits replaces them with the parameter's scaled
			// boundaries. NullValue marks the no-value reading.
			MinLimit = 0;
			MaxLimit = ushort.MaxValue;
			NullValue = short.MinValue;
		}

		protected override void Read()
		{
			if (customDecimalFactor == double.MinValue)
			{
				ControlValue = ParameterManager.ReadInverterParameter(Parameter);
			}
			else
			{
				ControlValue = ParameterManager.ReadInverterParameter(Parameter, customDecimalFactor, false);
			}
		}

		public override string FormatString
		{
			get
			{
				if (customDecimalFactor == double.MinValue)
				{
					return "N0";
				}
				// The decimals are the negative base-10 logarithm of the factor, so 0.01 gives
				// "N2".
				return string.Format("N{0}", -Math.Log10(customDecimalFactor));
			}
		}

		public override string MeasurementUnit
		{
			get
			{
				return "%";
			}
		}


		public override void SetLimits()
		{
			// The boundaries must be boxed ushorts, and each is scaled by the parameter's
			// DecimalFactor, not the custom factor.
			MinLimit = (ushort)Parameter.Parameter.Boundaries.LowerLimit * Parameter.Parameter.DecimalFactor;
			MaxLimit = (ushort)Parameter.Parameter.Boundaries.UpperLimit * Parameter.Parameter.DecimalFactor;
		}
	}
}
