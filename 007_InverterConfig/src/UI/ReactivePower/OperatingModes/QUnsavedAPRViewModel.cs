/*
 * Variant of the Q-unsaved view model for the mode with active power reduction; it reuses all
 * polling and display logic and only swaps the operating mode value and its localized name.
 */
using Business;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QUnsavedAPRViewModel : QUnsavedViewModel
    {
        #region Constructor

        public QUnsavedAPRViewModel(Connection connection)
            : base(connection)
        {
            OperatingModeValue = Business.ReactivePower.OperatingMode.QunsavedResponseToReactivePowerSetpointsWithActivePowerReduction;
            OperatingModeName = ReactivePowerSettingsWindow.OperatingModeQUnsavedActivePowerReduction;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The base call resets the name to the plain Q-unsaved text, so the variant name must be
        /// set again after it.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = ReactivePowerSettingsWindow.OperatingModeQUnsavedActivePowerReduction;
        }

        #endregion
    }
}
