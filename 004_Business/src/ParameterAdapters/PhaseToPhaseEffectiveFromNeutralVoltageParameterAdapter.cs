/*
 * Presents a voltage stored as a phase-to-neutral peak as a phase-to-phase effective value. Read
 * converts one way through VoltageManager and Save converts back before writing, so the two
 * conversions must stay inverse.
 */
using Business.Managers;

namespace Business.ParameterAdapters
{
	public class PhaseToPhaseEffectiveFromNeutralVoltageParameterAdapter : SavingParameterAdapter
	{
		public PhaseToPhaseEffectiveFromNeutralVoltageParameterAdapter(ushort parameterNumber, ushort index)
			: base(parameterNumber, index)
		{
		}

		public override string FormatString
		{
			get { return "N0"; }
		}

		public override void Save(Connection connection)
		{
			var peakVoltage = VoltageManager.ConvertPhaseToPhaseEffectiveToPhaseToNeutralPeak(ControlValue, Parameter);
			ParameterManager.WriteParameterValue(connection, Parameter, peakVoltage);
		}

		public override void SetLimits()
		{
			MinLimit = 0;
			// The upper limit is the ushort maximum of 65535 scaled by the decimal factor, for
			// example 6553.5 for a factor of 0.1.
			MaxLimit = ushort.MaxValue * Parameter.Parameter.DecimalFactor;
		}

		protected override void Read()
		{
			ControlValue = VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(ParameterManager.ReadInverterParameter(Parameter),
			                                                                              Parameter.Parameter.DecimalFactorLevel);
		}
	}
}
