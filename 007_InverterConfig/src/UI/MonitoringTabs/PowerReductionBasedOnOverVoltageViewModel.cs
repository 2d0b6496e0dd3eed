/*
 * Presents the over-voltage power reduction settings. Lock-in and lock-out thresholds are indices
 * 0 and 1 of LockingSetting; ramp-down and ramp-up gradients are indices 0 and 1 of
 * ReductionGradient. ReadFill creates the four adapters and adds them to ControlsList in that
 * order. UpdateLanguageSettings walks that list and pushes each value through a change so the
 * adapter handles it again.
 */
using System;
using Business;
using Business.Passwords;
using Business.ParameterAdapters;

namespace InverterConfig.UI.MonitoringTabs
{
    public class PowerReductionBasedOnOverVoltageViewModel : SavingViewModel
    {
        private SavingParameterAdapter lockInThreshold;
        private SavingParameterAdapter lockOutThreshold;
        private SavingParameterAdapter rampDownGradient;
        private SavingParameterAdapter rampUpGradient;

        public PowerReductionBasedOnOverVoltageViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
        }

        public SavingParameterAdapter LockInThreshold
        {
            get
            {
                return lockInThreshold;
            }
            set
            {
                lockInThreshold = value;
                RaisePropertyChanged("LockInThreshold");
            }
        }

        public SavingParameterAdapter LockOutThreshold
        {
            get
            {
                return lockOutThreshold;
            }
            set
            {
                lockOutThreshold = value;
                RaisePropertyChanged("LockOutThreshold");
            }
        }

        public SavingParameterAdapter RampDownGradient
        {
            get
            {
                return rampDownGradient;
            }
            set
            {
                rampDownGradient = value;
                RaisePropertyChanged("RampDownGradient");
            }
        }

        public SavingParameterAdapter RampUpGradient
        {
            get
            {
                return rampUpGradient;
            }
            set
            {
                rampUpGradient = value;
                RaisePropertyChanged("RampUpGradient");
            }
        }

        public override void UpdateLanguageSettings()
        {
            // The cast requires every entry in ControlsList to be a SavingParameterAdapter; any
            // other type throws InvalidCastException.
            foreach (SavingParameterAdapter adapter in ControlsList)
            {
                var value = adapter.ControlValue;
                // Assigning Math.PI first guarantees a real change before the original value is
                // restored.
                adapter.ControlValue = Math.PI;
                adapter.ControlValue = value;
            }
        }

        protected override void ReadFill()
        {
            // Lock-in uses index 0 and lock-out uses index 1 of the same parameter.
            LockInThreshold = new LockPercentParameterAdapter(PDParamEnum.LockingSetting, 0);
            ControlsList.Add(LockInThreshold);

            LockOutThreshold = new LockPercentParameterAdapter(PDParamEnum.LockingSetting, 1);
            ControlsList.Add(LockOutThreshold);

            // Ramp-down uses index 0 and ramp-up uses index 1 of ReductionGradient.
            RampDownGradient = new PowerGradientParameterAdapter(PDParamEnum.ReductionGradient, 0);
            ControlsList.Add(RampDownGradient);

            RampUpGradient = new PowerGradientParameterAdapter(PDParamEnum.ReductionGradient, 1);
            ControlsList.Add(RampUpGradient);
        }
    }
}
