/*
 * Parameter adapters built on SavingParameterAdapter. Each one reads the device value into
 * ControlValue, can convert it back on Save, and sets its own limits and display format. The
 * voltage adapters store peak values but show phase-to-phase effective values, so Read and Save
 * apply inverse conversions. Their limits come from the nominal voltage and, for the maximum
 * adapters, from the device type's maximum voltage.
 */
using System;
using Business.Enums;
using Business.Managers;
using ComDLL;
using ComDLL.Device;
using log4net;

namespace Business.ParameterAdapters
{
    /// <summary>
    /// Base for cut-off voltages. The device holds phase-to-phase peak values, and ControlValue
    /// holds the phase-to-phase effective value shown to the user.
    /// </summary>
    public class CutOffParameterAdapter : SavingParameterAdapter
    {
        private readonly double nominalVoltage;

        public CutOffParameterAdapter(ushort parameterNumber, ushort index, double nominalVoltage)
            : base(parameterNumber, index)
        {
            this.nominalVoltage = nominalVoltage;
        }

        protected double NominalVoltage
        {
            get { return nominalVoltage; }
        }

        protected override void Read()
        {
            // Converts peak to effective on read. Save applies the inverse conversion, so reading
            // and then saving an unchanged value writes it back.
            ControlValue = VoltageManager.ConvertPhaseToPhasePeakToPhaseToPhaseEffective(ParameterManager.ReadInverterParameter(Parameter), Parameter);
        }

        /// <summary>
        /// Sets no limits itself. The minimum and maximum subclasses supply them.
        /// </summary>
        public override void SetLimits() { }

        public override void Save(Connection connection)
        {
            var valueToSave = VoltageManager.ConvertPhaseToPhaseEffectiveToPhaseToPhasePeak(ControlValue, Parameter);
            ParameterManager.WriteParameterValue(connection, Parameter, valueToSave);
        }

        public override string FormatString
        {
            get
            {
                return "N1";
            }
        }

        public override double Increment
        {
            get { return .1; }
        }
    }

    /// <summary>
    /// Value passes through unconverted, with limits 0 to 180. Saving comes from the base class.
    /// </summary>
    public class DegreesSecondsParameterAdapter : SavingParameterAdapter
    {
        public DegreesSecondsParameterAdapter(ushort parameterNumber, ushort index)
            : base(parameterNumber, index) { }

        protected override void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter);
        }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 180;
        }
    }

    /// <summary>
    /// Value passes through unconverted, with limits 0 to 900, shown with three decimals. The
    /// one-argument constructor uses index 0.
    /// </summary>
    public class LimitedSecondsParameterAdapter : SavingParameterAdapter
    {
        public LimitedSecondsParameterAdapter(ushort parameterNumber, ushort index)
            : base(parameterNumber, index) { }

        public LimitedSecondsParameterAdapter(ushort parameterNumber)
            : base(parameterNumber, 0) { }

        protected override void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter);
        }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 900;
        }

        public override string FormatString
        {
            get { return "N3"; }  
        }
    }

    /// <summary>
    /// Parameter adapter for the phase-to-neutral peak parameters. 
    /// The values of these parameters are shown as phase-to-phase effective valus in the UI.
    /// That's why at saving time the program must do the conversion.
    /// </summary>
    public class MaximumPhaseToNeutralVoltageParameterAdapter : SavingParameterAdapter
    {
        private readonly String deviceType;
        private readonly double nominalVoltage;

        public MaximumPhaseToNeutralVoltageParameterAdapter(ushort parameterNumber, ushort index, double nominalVoltage, string deviceType)
            : base(parameterNumber, index)
        {
            this.nominalVoltage = nominalVoltage;
            this.deviceType = deviceType;
        }

        /// <summary>
        /// Must be set before SetLimits runs, because it is passed on to the device maximum lookup.
        /// </summary>
        public bool CanReadMaxVoltage { get; set; }

        /// <summary>
        /// Uses raw × DecimalFactor ÷ Sqrt2, rounded to the parameter's precision.
        /// </summary>
        protected override void Read()
        {
            ControlValue = ParameterValuesManager.ComputeMaxValueVoltage(Parameter);
        }

        public override void Save(Connection connection)
        {
            ParameterManager.WriteVoltageToParameter(connection, Parameter, ControlValue);
        }

        /// <summary>
        /// The lower limit is the nominal voltage. The upper limit depends on the device type and
        /// on CanReadMaxVoltage.
        /// </summary>
        public override void SetLimits()
        {
            MinLimit = nominalVoltage;
            MaxLimit = NominalValuesManager.GetMaxAllowedVoltagePhaseToPhaseEffective(deviceType, CanReadMaxVoltage);
        }

        public override string FormatString
        {
            get
            {
                return "N1";
            }
        }
    }

    /// <summary>
    /// Keeps the parent's limits and format but replaces both conversions. The device stores a
    /// phase-to-neutral peak value, and it is shown and edited as phase-to-phase effective.
    /// </summary>
    public class MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter : MaximumPhaseToNeutralVoltageParameterAdapter
    {
        public MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter(ushort parameterNumber, ushort index, double nominalVoltage, string deviceType)
            :base(parameterNumber, index, nominalVoltage, deviceType)
        {
        }

        protected override void Read()
        {
            var tempValue = ParameterManager.ReadInverterParameter(Parameter);
            ControlValue = VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(tempValue, Parameter);
        }

        public override void Save(Connection connection)
        {
            // Inverse of the Read conversion, so the displayed effective value is turned back into
            // a phase-to-neutral peak before writing.
            double valueToSave = VoltageManager.ConvertPhaseToPhaseEffectiveToPhaseToNeutralPeak(ControlValue, Parameter);
            ParameterManager.WriteParameterValue(connection, Parameter, valueToSave);
        }
    }

    /// <summary>
    /// Limits run from the nominal voltage up to the device type's maximum peak voltage, converted
    /// to the effective scale used by ControlValue.
    /// </summary>
    public class MaximumCutOffParameterAdapter : CutOffParameterAdapter
    {
        private readonly String deviceType;
        /// <summary>
        /// Must be set before SetLimits, because it changes the maximum peak voltage looked up.
        /// </summary>
        public bool CanReadMaxVoltage { get; set; }

        public MaximumCutOffParameterAdapter(ushort parameterNumber, ushort index, double nominalVoltage, string deviceType)
            : base(parameterNumber, index, nominalVoltage)
        {
            this.deviceType = deviceType;
        }

        public override void SetLimits()
        {
            MinLimit = NominalVoltage;
            var maxPeakFrequency = VoltageManager.GetMaxPeakVoltage(deviceType, VoltageType.PhaseToPhase, CanReadMaxVoltage);
            MaxLimit = VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(maxPeakFrequency, Parameter);
        }
    }

    /// <summary>
    /// Limits run from 0 up to the nominal voltage.
    /// </summary>
    public class MinimumCutOffParameterAdapter : CutOffParameterAdapter
    {
        public MinimumCutOffParameterAdapter(ushort parameterNumber, ushort index, double nominalVoltage)
            : base(parameterNumber, index, nominalVoltage){ }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = NominalVoltage;
        }
    }

    /// <summary>
    /// The constructor starts with the full Int32 range. SetLimits narrows it to 0–100, so until
    /// SetLimits is called any integer-range value passes the limits.
    /// </summary>
    public class StaticQRelativeParameterAdapter : SavingParameterAdapter
    {
        public StaticQRelativeParameterAdapter(ushort parameterNumber, ushort index)
            : base(parameterNumber, index)
        {
            MinLimit = Int32.MinValue;
            MaxLimit = Int32.MaxValue;
        }

        protected override void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter);
        }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 100;
        }

        public override double Increment
        {
            get { return .1; }
        }

        public override string FormatString
        {
            get { return "N1"; }
        }
    }

    /// <summary>
    /// The constructor allows 0–65535 in raw units. SetLimits rescales the maximum to display
    /// units, and Save writes through WriteAngularOffsetToParameter.
    /// </summary>
    public class UshortCharactParameterAdapter : SavingParameterAdapter
    {
        public UshortCharactParameterAdapter(ushort parameterNumber, ushort index) : base(parameterNumber, index)
        {
            MinLimit = 0;
            MaxLimit = ushort.MaxValue;
        }

        protected override void Read()
        {
            ControlValue = ParameterManager.ReadInverterParameter(Parameter);
        }

        public override void Save(Connection connection)
        {
            ParameterManager.WriteAngularOffsetToParameter(connection, Parameter, ControlValue);
        }

        public override string FormatString { get { return "N1"; } }

        public override void SetLimits()
        {
            MinLimit = 0;
            // Requires a bound Parameter. For example, a DecimalFactor of 0.1 gives a maximum of
            // 65535 × 0.1 = 6553.5.
            MaxLimit = ushort.MaxValue * Parameter.Parameter.DecimalFactor;
        }
    }
}
