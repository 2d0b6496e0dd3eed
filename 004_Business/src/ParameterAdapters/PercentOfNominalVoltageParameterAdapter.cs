/*
 * Shows a voltage as a percent of a nominal phase-to-phase voltage. Read converts the stored
 * phase-to-neutral value through VoltageManager and divides it by the nominal value, and Save
 * reverses both steps.
 */
using Business.Managers;
using System;

namespace Business.ParameterAdapters
{
	public class PercentOfNominalVoltageParameterAdapter : PercentParameterAdapter
	{
		private double nominalVoltage;

		public PercentOfNominalVoltageParameterAdapter(ushort parameterNumber, ushort index, double nominalValue)
			: base(parameterNumber, index)
		{
			nominalVoltage = nominalValue;
		}

		protected override void Read()
		{
			// A zero nominal skips the read, so there is no division by zero and ControlValue
			// keeps its previous value.
			if (nominalVoltage != 0)
			{
				var valuePhaseToNeutralInVolt =
					ParameterManager.ReadInverterParameter(Parameter);

				var valuePhaseToPhaseInVolt =
					VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(valuePhaseToNeutralInVolt,
					                                                               Parameter.Parameter.DecimalFactorLevel);

				// For example, a converted 253 V against a nominal 230 V gives 110. Rounding uses
				// the absolute value of the parameter's decimal level.
				ControlValue = Math.Round(valuePhaseToPhaseInVolt * 100 / nominalVoltage, System.Math.Abs(Parameter.Parameter.DecimalFactorLevel));
			}
		}

		public override void Save(Connection connection) 
		{
			// Saves volts, not a percent, converted back to the phase-to-neutral peak that Read
			// started from.
			var valueToSaveInVolt = ControlValue * nominalVoltage / 100;
			// With a nominal of 230, 110 percent becomes 253 V before the conversion.
			ParameterManager.WriteParameterValue(connection, Parameter, VoltageManager.ConvertPhaseToPhaseEffectiveToPhaseToNeutralPeak(valueToSaveInVolt, Parameter));
		}

		public override string FormatString
		{
			get { return "N0"; }
		}

		public override double Increment
		{
			get
			{
				return 1;
			}
		}
	}
}
