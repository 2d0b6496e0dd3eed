/*
 * Fault ride-through tab. It exposes four device parameters as bindable adapters, plus two
 * checkbox flags that choose between K-factor mode and zero-power mode. ReadFill creates the
 * adapters and registers them in ControlsList. ReadFinalize then derives the checkboxes from the
 * zero-power parameter, so the adapter properties are null until ReadFill has run.
 */
using System;
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    public class FaultRideThroughViewModel : MonitoringTabBase
    {
        private SavingParameterAdapter kFactor;
        private FaultRideThroughParameterAdapter zeroPowerMode;
        private SavingParameterAdapter undervoltageThreshold;
        private SavingParameterAdapter overvoltageThreshold;
        private bool kFactorChecked;
        private bool zeroPowerModeChecked;

        public FaultRideThroughViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {

        }

        public override GridOptions TabKey
        {
            get { return GridOptions.FaultRideThrough; }
        }

        public SavingParameterAdapter KFactor
        {
            get { return kFactor; }
            set
            {
                kFactor = value;
                RaisePropertyChanged("KFactor");
            }
        }

        public FaultRideThroughParameterAdapter ZeroPowerMode
        {
            get { return zeroPowerMode; }
            set
            {
                zeroPowerMode = value;
                RaisePropertyChanged("ZeroPowerMode");
            }
        }

        public SavingParameterAdapter UndervoltageThreshold
        {
            get { return undervoltageThreshold; }
            set
            {
                undervoltageThreshold = value;
                RaisePropertyChanged("UndervoltageThreshold");
            }
        }

        public SavingParameterAdapter OvervoltageThreshold
        {
            get { return overvoltageThreshold; }
            set
            {
                overvoltageThreshold = value;
                RaisePropertyChanged("OvervoltageThreshold");
            }
        }

        public bool KFactorChecked
        {
            get { return kFactorChecked; }
            set
            {
                kFactorChecked = value;
                RaisePropertyChanged("KFactorChecked");
            }
        }

        public bool ZeroPowerModeChecked
        {
            get { return zeroPowerModeChecked; }
            set
            {
                zeroPowerModeChecked = value;
                // Checking the box writes 1 to the zero-power parameter and unchecking it writes
                // 0. This throws a NullReferenceException if ZeroPowerMode has not yet been
                // created by ReadFill.
                ZeroPowerMode.ControlValue = value ? 1 : 0;
                RaisePropertyChanged("ZeroPowerModeChecked");
            }
        }

       

        protected override void ReadFill()
        {
            KFactor = new FloatParameterAdapter(974, 0);
            ControlsList.Add(KFactor);

            ZeroPowerMode = new FaultRideThroughParameterAdapter(978, 0);
            ControlsList.Add(ZeroPowerMode);

            // Both thresholds share parameter 972: index 0 is the undervoltage limit and index 1
            // the overvoltage limit.
            UndervoltageThreshold = new PercentVariableLimitsParameterAdapter(972, 0);
            ControlsList.Add(UndervoltageThreshold);

            OvervoltageThreshold = new PercentVariableLimitsParameterAdapter(972, 1);
            ControlsList.Add(OvervoltageThreshold);

        }

        protected override void ReadFinalize()
        {
            base.ReadFinalize();
            // Only a value of exactly 1 counts as zero-power mode; any other value, including 0,
            // selects K-factor mode, so the two flags are always opposite after a read.
            ZeroPowerModeChecked = this.ZeroPowerMode.ControlValue == 1;
            KFactorChecked = !ZeroPowerModeChecked;
        }

        public override void UpdateLanguageSettings()
        {
            // Each adapter's value is set to Math.PI and then back to the saved value. The setter
            // therefore sees two real changes while the final value stays the same, so anything
            // that reacts to a changed value runs again after the language switch. ZeroPowerMode
            // is not cycled this way.
            double saveValue = KFactor.ControlValue;
            KFactor.ControlValue = Math.PI;
            KFactor.ControlValue = saveValue;

            saveValue = UndervoltageThreshold.ControlValue;
            UndervoltageThreshold.ControlValue = Math.PI;
            UndervoltageThreshold.ControlValue = saveValue;

            saveValue = OvervoltageThreshold.ControlValue;
            OvervoltageThreshold.ControlValue = Math.PI;
            OvervoltageThreshold.ControlValue = saveValue;

            TabName = Resources.MainWindow.FaultRideThroughText;
        }
    }
}
