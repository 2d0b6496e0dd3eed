/*
 * Reuses the stored Q mode's reading and its absolute/relative coupling but reports the active
 * power reduction mode; its constructor and language update overwrite the values the base class
 * sets first.
 */
using Business;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QSavedAPRViewModel : QSavedViewModel
    {
        public QSavedAPRViewModel(Connection connection) : base(connection)
        {
            OperatingModeValue = Business.ReactivePower.OperatingMode.QSavedActivePowerReduction;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQSavedActivePowerReduction;
            
        }
        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeQSavedActivePowerReduction;
        }
    }
}
