/*
 * Holds a characteristic's display name, its OperatingMode and the settings view model that edits
 * it, and raises PropertyChanged on every set. No logic here reads or combines these values; they
 * are assigned from outside and bound by a view.
 */
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using Business;
using Business.Passwords;
using Business.ReactivePower;

namespace InverterConfig.UI.ReactivePower
{
    public class CharacteristicTypeViewModel : InverterConfigViewModelBase
    {
        private string characteristicName;
        private OperatingMode operatingMode;
        private LinearInterpolationSettingsViewModel characteristicSettingsViewModel;

        #region public members

        #region Properties
        public string CharacteristicName
        {
            get { return characteristicName; }
            set
            {
                characteristicName = value;
                RaisePropertyChanged("CharacteristicName");
            }
        }

        public OperatingMode OperatingMode
        {
            get { return operatingMode; }
            set
            {
                operatingMode = value;
                RaisePropertyChanged("OperatingMode");
            }
        }

        /// <summary>
        /// Typed as the base settings view model, so a HysteresisSettingsViewModel can be assigned
        /// here as well.
        /// </summary>
        public LinearInterpolationSettingsViewModel CharacteristicSettingsViewModel
        {
            get { return characteristicSettingsViewModel; }
            set
            {
                characteristicSettingsViewModel = value;
                RaisePropertyChanged("CharacteristicSettingsViewModel");
            }
        }

        #endregion
        
        #endregion

    }
}
