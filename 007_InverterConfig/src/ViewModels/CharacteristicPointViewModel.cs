/*
 * Pairs a display name for a characteristic point with the saving parameter adapter that holds its
 * value. Both setters raise change notifications, so a bound row updates when either is replaced.
 * The parameterless constructor leaves both null until a caller assigns them.
 */
using Business.ParameterAdapters;
using Business;
using Business.Constants;

namespace InverterConfig.ViewModels
{
    public class CharacteristicPointViewModel : MelriTroViewModelBase
    {
        #region fields

        private string characteristicPointName;
        private SavingParameterAdapter characteristicPointValue;

        #endregion

        public string CharacteristicPointName
        {
            get 
            {
                return this.characteristicPointName;
            }
            set 
            {
                this.characteristicPointName = value;
                RaisePropertyChanged("CharacteristicPointName");
            }
        }

        public SavingParameterAdapter CharacteristicPointValue
        {
            get 
            {
                return this.characteristicPointValue;
            }
            set 
            {
               this.characteristicPointValue = value;
               RaisePropertyChanged("CharacteristicPointValue");
            }
        }

        public CharacteristicPointViewModel() 
        {
        }
    }
}
