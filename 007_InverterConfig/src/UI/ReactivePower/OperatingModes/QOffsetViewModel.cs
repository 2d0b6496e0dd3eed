/*
 * Configures the Q offset mode, which only sets its name and operating mode value; the
 * parameterless constructor passes a null connection to the base, and a language change copies the
 * name again.
 */
using Business;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QOffsetViewModel : OperatingModeViewModelBase
    {
        public QOffsetViewModel() : this(null)
        {
        }

        public QOffsetViewModel(Connection connection):base(connection)
        {
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQOffset;
            OperatingModeValue = Business.ReactivePower.OperatingMode.QOffset;
            
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQOffset;
        }
    }
}
