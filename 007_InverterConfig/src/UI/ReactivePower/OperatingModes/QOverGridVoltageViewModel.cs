/*
 * Configures the Q over grid voltage mode, which offers two characteristic types, linear
 * interpolation and hysteresis, each tied to its own settings view model. The constructor builds a
 * Y points view model first, then the two settings view models, and then the characteristic type
 * list that references them. It registers the points and both settings as children. The graph
 * action and the language update find entries in CharacteristicTypes by operating mode, so
 * OperatingModeValue must match one of the two entries when the graph is opened.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Business;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QOverGridVoltageViewModel : OperatingModeViewModelBase
    {
        private ObservableCollection<CharacteristicTypeViewModel> characteristicTypes;
        private YPointsArrayViewModel yPointsViewModel;
        private LinearInterpolationSettingsViewModel linearInterpolationSettings;
        private HysteresisSettingsViewModel hysteresisSettings;

        public QOverGridVoltageViewModel(Connection connection) : base(connection)
        {
            HasGraph = true;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQOverGridVoltage;
            // Must be created before InitLockInViewModels, which hands its ExtendedYPoints to the
            // linear interpolation settings.
            YPointsViewModel = new YPointsArrayViewModel(){Connection = connection};
            // Runs before InitCharacteristicTypes, because the type entries copy the settings
            // references when they are created; in the reverse order, both entries would hold
            // null.
            InitLockInViewModels();
            InitCharacteristicTypes();
            // Starts on the linear interpolation mode, which OpenGraphWindow maps to the first
            // characteristic type.
            OperatingModeValue = Business.ReactivePower.OperatingMode.QOverGridVoltage;

            ChildViewModels.Add(YPointsViewModel);
            ChildViewModels.Add(LinearInterpolationSettings);
            ChildViewModels.Add(HysteresisSettings);
        }

        public ObservableCollection<CharacteristicTypeViewModel> CharacteristicTypes
        {
            get { return characteristicTypes; }
            set
            {
                characteristicTypes = value;
                RaisePropertyChanged("CharacteristicTypes");
            }
        }

        public YPointsArrayViewModel YPointsViewModel
        {
            get { return yPointsViewModel; }
            set
            {
                yPointsViewModel = value;
                RaisePropertyChanged("YPointsViewModel");
            }
        }

        public LinearInterpolationSettingsViewModel LinearInterpolationSettings
        {
            get { return linearInterpolationSettings; }
            set
            {
                linearInterpolationSettings = value;
                RaisePropertyChanged("LinearInterpolationSettings");
            }
        }

        public HysteresisSettingsViewModel HysteresisSettings
        {
            get { return hysteresisSettings; }
            set
            {
                hysteresisSettings = value;
                RaisePropertyChanged("HysteresisSettings");
            }
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQOverGridVoltage;
            // First throws InvalidOperationException when nothing matches; both lookups succeed
            // because InitCharacteristicTypes always creates one entry for each of the two modes.
            CharacteristicTypes.First(c => c.OperatingMode == Business.ReactivePower.OperatingMode.QOverGridVoltage).CharacteristicName = Resources.ReactivePowerSettingsWindow.LinearInterpolation;
            CharacteristicTypes.First(c => c.OperatingMode == Business.ReactivePower.OperatingMode.QOverPHysteresis).CharacteristicName = Resources.ReactivePowerSettingsWindow.Hysteresis;
        }

        private void InitCharacteristicTypes()
        {
            CharacteristicTypes = new ObservableCollection<CharacteristicTypeViewModel>()
            {
                new CharacteristicTypeViewModel()
                {
                    // The hysteresis entry below carries the QOverPHysteresis mode value, and that
                    // is the value OpenGraphWindow and UpdateLanguageSettings use to find it.
                    CharacteristicName = Resources.ReactivePowerSettingsWindow.LinearInterpolation,
                    OperatingMode = Business.ReactivePower.OperatingMode.QOverGridVoltage,
                    CharacteristicSettingsViewModel = LinearInterpolationSettings
                },
                new CharacteristicTypeViewModel()
                {
                    CharacteristicName = Resources.ReactivePowerSettingsWindow.Hysteresis,
                    OperatingMode = Business.ReactivePower.OperatingMode.QOverPHysteresis,
                    CharacteristicSettingsViewModel = HysteresisSettings
                }
            };
        }

        private void InitLockInViewModels()
        {
            // Only the linear interpolation settings receive the shared ExtendedYPoints; the
            // hysteresis settings get their three parameter numbers but no points.
            LinearInterpolationSettings = new LinearInterpolationSettingsViewModel()
            {
                Connection = Connection,
                TresholdPNU = 1007,
                ActivationPNU = 1008,
                FilterTimePNU = 1006,
                ExtendedYPoints = YPointsViewModel.ExtendedYPoints
            };

            HysteresisSettings = new HysteresisSettingsViewModel() 
            { 
                Connection = Connection , 
                TresholdPNU = 1012, 
                ActivationPNU = 1013, 
                FilterTimePNU = 1011, 
            };

        }
        protected override void OpenGraphWindow()
        {
            base.OpenGraphWindow();
            // Delegates to the GraphCommand of the settings for the current mode; with
            // OperatingModeValue set to QOverPHysteresis, for example, the hysteresis settings
            // open their graph, and a value matching neither entry makes First throw.
            CharacteristicTypes.First(c => c.OperatingMode == OperatingModeValue).CharacteristicSettingsViewModel.GraphCommand.Execute(null);
        }
    }
}
