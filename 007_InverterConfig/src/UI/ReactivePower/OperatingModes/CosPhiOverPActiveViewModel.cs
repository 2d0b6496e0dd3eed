/*
 * Configures the cos phi over active power mode with a lock-in activation. At construction it
 * builds a characteristic curve child view model. The read fill step adds activation and
 * deactivation thresholds and a lock-in value to the saved controls. The lock-in value decides the
 * reported operating mode: CosPhiOverP when it is 0 and CosPhiOverPActive otherwise. The graph
 * action forwards the curve's extended Y points through the request service, and resource strings
 * are copied again on a language change.
 */
using System.Collections.Generic;
using Business;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class CosPhiOverPActiveViewModel : OperatingModeViewModelBase
    {
        private CharacteristicCurveViewModel cosPhiPowerCharacteristic;
        private SavingParameterAdapter activationTreshold;
        private SavingParameterAdapter deactivationTreshold;
        private SavingParameterAdapter lockInActivation;

        public CosPhiOverPActiveViewModel(Connection connection) : base(connection)
        {
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiOverPActive;
            HasGraph = true;

            // Registered in ChildViewModels below so the base class can reach it; this curve
            // starts at 0 and steps by 10, where the voltage mode uses 90 and 2.
            CosPhiPowerCharacteristic = new CharacteristicCurveViewModel
            {
                Connection = connection,
                RatedValueTitle = Resources.ReactivePowerSettingsWindow.RatedPowerField,
                RatedValueBase = 0,
                RatedValueIncrement = 10,
                CharacteristicPNU = 1014
            };

            ChildViewModels.Add(CosPhiPowerCharacteristic);
        }

        public CharacteristicCurveViewModel CosPhiPowerCharacteristic
        {
            get { return cosPhiPowerCharacteristic; }
            set
            {
                cosPhiPowerCharacteristic = value;
                RaisePropertyChanged("CosPhiPowerCharacteristic");
            }
        }

        public SavingParameterAdapter ActivationTreshold
        {
            get { return activationTreshold; }
            set
            {
                activationTreshold = value;
                RaisePropertyChanged("ActivationTreshold");
            }
        }

        public SavingParameterAdapter DeactivationTreshold
        {
            get { return deactivationTreshold; }
            set
            {
                deactivationTreshold = value;
                RaisePropertyChanged("DeactivationTreshold");
            }
        }

        public SavingParameterAdapter LockInActivation
        {
            get { return lockInActivation; }
            set
            {
                lockInActivation = value;
                RaisePropertyChanged("LockInActivation");
            }
        }

        /// <summary>
        /// Runs the base fill first and then appends the lock-in controls; each call builds new
        /// adapters and appends them to ControlsList again.
        /// </summary>
        protected override void ReadFill()
        {
            base.ReadFill();
            FillLockActivationParameters();
        }

        /// <summary>
        /// Resource strings are read only when assigned, so the mode name and the curve's rated
        /// value title must be reassigned after the base updates its own texts.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiOverPActive;
            CosPhiPowerCharacteristic.RatedValueTitle = Resources.ReactivePowerSettingsWindow.RatedPowerField;
        }

        private void FillLockActivationParameters()
        {
            // Both thresholds use 1015 and differ only by index: 0 for activation and 1 for
            // deactivation.
            ActivationTreshold = new UintParameterAdapter(1015, 0);
            DeactivationTreshold = new UintParameterAdapter(1015, 1);
            LockInActivation = new UshortParameterAdapter(1016, 0);
            // The constructor sets no operating mode, so OperatingModeValue is set only through
            // this handler whenever the lock-in value changes.
            LockInActivation.PropertyChanged += LockInActivation_PropertyChanged;
            ControlsList.AddRange(new List<SavingParameterAdapter>
                { ActivationTreshold, DeactivationTreshold, LockInActivation }
            );
        }

        private void LockInActivation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ControlValue changes matter; for example a value of 0 selects CosPhiOverP, and
            // 1 or any other value selects CosPhiOverPActive.
            if (e.PropertyName == "ControlValue")
            {
                 OperatingModeValue = LockInActivation.ControlValue == 0 ? Business.ReactivePower.OperatingMode.CosPhiOverP : Business.ReactivePower.OperatingMode.CosPhiOverPActive;
            }
        }

        protected override void OpenGraphWindow()
        {
            base.OpenGraphWindow();

            // The chart receives the curve's extended Y points as they are when the graph is
            // opened, under the request key OpenCosPhiOverPGraph.
            var chartArguments = new CosPhiOverPChartArguments { ExtendedYPoints = CosPhiPowerCharacteristic.ExtendedYPoints };
            requestService.LaunchRequest("OpenCosPhiOverPGraph", chartArguments);
        }
    }
}
