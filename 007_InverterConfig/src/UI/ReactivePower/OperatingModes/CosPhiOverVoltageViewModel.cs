/*
 * Configures the cos phi over grid voltage mode, which has a graph and a fixed operating mode
 * value. A characteristic curve child view model holds the points; it is built with a rated value
 * base of 90, a step of 2 and characteristic 1017. The graph action passes its extended Y points
 * to the request service, and a language change copies the mode name and the curve's title again.
 */
using Business;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class CosPhiOverVoltageViewModel:OperatingModeViewModelBase
    {
        private CharacteristicCurveViewModel cosPhiVoltageCharacteristic;

        public CosPhiOverVoltageViewModel(Connection connection):base(connection)
        {
            HasGraph = true;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiOverGridVoltage;
            CosPhiVoltageCharacteristic = new CharacteristicCurveViewModel
            {
                Connection = connection,
                RatedValueTitle = Resources.ReactivePowerSettingsWindow.RatedVoltageField,
                RatedValueBase = 90,
                RatedValueIncrement = 2,
                CharacteristicPNU = 1017
            };

            ChildViewModels.Add(CosPhiVoltageCharacteristic);
            // Set last, after the curve is registered, and never changed in this class, unlike the
            // power-based mode, whose value follows its lock-in setting.
            OperatingModeValue = Business.ReactivePower.OperatingMode.CosPhiOverVoltage;
        }

        public CharacteristicCurveViewModel CosPhiVoltageCharacteristic
        {
            get { return cosPhiVoltageCharacteristic; }
            set
            {
                cosPhiVoltageCharacteristic = value;
                RaisePropertyChanged("CosPhiVoltageCharacteristic");
            }
        }

        protected override void OpenGraphWindow()
        {
            base.OpenGraphWindow();

            // Points are taken at the moment the graph is opened, so values entered before that
            // are included.
            var chartArguments = new CosPhiOverVoltageChartArguments { ExtendedYPoints = CosPhiVoltageCharacteristic.ExtendedYPoints, };
            requestService.LaunchRequest("OpenCosPhiOverVoltageGraph", chartArguments);
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiOverGridVoltage;
            CosPhiVoltageCharacteristic.RatedValueTitle = Resources.ReactivePowerSettingsWindow.RatedVoltageField;
        }
    }
}
