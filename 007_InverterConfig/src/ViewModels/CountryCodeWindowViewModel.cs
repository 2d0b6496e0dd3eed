/*
 * Lets the user pick the inverter's country from the repository list and saves it as parameter
 * 150. ReadFill creates the single adapter, ReadFinalize maps the code that was read to a list
 * entry, and selecting an entry writes its key back into that adapter. Saving is refused once the
 * device's operating hours exceed the threshold read from parameter 180. After a save,
 * RefreshNeeded records the result and the view closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using Business.ParameterAdapters;
using System.Windows.Input;
using InverterConfig.Helpers;
using Business;
using InverterConfig.Resources;
using System.Windows;
using Business.Managers;
using Business.Entities;
using InverterConfig.Enumerations;

namespace InverterConfig.ViewModels
{
    public class CountryCodeWindowViewModel : SavingViewModel
    {
        public CountryCodeWindowViewModel(Business.Connection connection) : base(connection)
        {
            this.Countries = CountryRepository.Instance.Countries;
        }

        #region fields

        private IDictionary<int, string> countries;
        private KeyValuePair<int, string> selectedItem;

        private bool refreshNeeded;

        private ICommand saveCommand;

        #endregion

        #region properties

        public IDictionary<int, string> Countries
        {
            get { return this.countries; }
            set
            {
                this.countries = value;
                this.RaisePropertyChanged("Countries");
            }
        }

        public KeyValuePair<int, string> SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                this.selectedItem = value;
                // Writes through to the first entry of ControlsList, which ReadFill fills with the
                // Country adapter, so this setter needs ControlsList to hold at least one element.
                this.ControlsList[0].ControlValue = this.selectedItem.Key;
                this.RaisePropertyChanged("SelectedItem");
            }
        }

        public UintParameterAdapter Country { get; set; }

        public bool RefreshNeeded
        {
            get { return this.refreshNeeded; }
            // Once the flag is true it can no longer change; while it is false, any assigned value
            // is stored and announced.
            private set
            {
                if (!this.refreshNeeded)
                {
                    this.refreshNeeded = value;
                    this.RaisePropertyChanged("RefreshNeeded");
                }
            }
        }

        public string ReconnectNeededText
        {
            get
            {
                // Reuses the reboot message, replacing its MainWindow.RebootField placeholder with
                // the reconnect menu text.
                return RS485SettingsWindow.RebootNeededTextMessage.Replace(
                    MainWindow.RebootField, MainWindow.ReconnectMenu);
            }
        }

        #endregion

        #region methods

        protected override void ReadFill()
        {
            this.Country = new UintParameterAdapter(150);
            this.ControlsList.Add(this.Country);
        }

        protected override void ReadFinalize()
        {
            var countryCode = (uint)this.Country.ControlValue;
            // When the code is not in the repository, FirstOrDefault yields a pair with key 0 and
            // a null name, and the SelectedItem setter then writes 0 into the Country adapter.
            this.SelectedItem = CountryRepository.Instance.Countries.FirstOrDefault(x => x.Key == countryCode);
        }

        public override ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new RelayCommand(param =>
                    {
                        var operatingHours = ParameterManager.ReadOperatingHours(this.Connection);
                        var operatingHoursTreshold = ParameterManager.ReadInverterParameter(this.Connection, 180);
                        // An equal count is still allowed. Both values are read fresh on every
                        // click, so the check follows the device's current state.
                        if (operatingHours <= operatingHoursTreshold)
                        {
                            this.OnSaveView(() =>
                            {
                                // The callback handed to OnSaveView sets RefreshNeeded from
                                // lastSaveSucceeded before it closes the view.
                                RefreshNeeded = this.lastSaveSucceeded;
                                this.OnCloseView();
                            });
                        } else {
                            this.OnErrorWhileSave(CountryCodeWindow.ChangeCountryNoLongerPossible, icon: MessageBoxImage.Error);
                        }
                    });
                }

                return this.saveCommand;
            }
        }
        #endregion
    }
}
