/*
 * Lets the user pick a country and grid code for the connected device and writes the choice back,
 * rebooting the UI when the write succeeds. ReadLoad fills Countries and selects the entry
 * matching the device's current country and grid code, and keeps that entry as the initial choice.
 * SaveCommand runs SaveSelectedCountry, which writes only when the selection differs from that
 * initial entry. ReconnectIfNoCountrySet then reads SaveSuccessful to decide whether to raise the
 * "NoCountrySet" request.
 */
using System.Collections.Generic;
using InverterConfig.Helpers;
using Business.Reboot;
using InverterConfig.Resources;
using InverterConfig.UI.CountryCode;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Input;
using Business.CountryCode;
using CountryCodeResources = InverterConfig.Resources.CountryCodeWindow;

namespace InverterConfig.UI.CountryCode
{
	public class CountryCodeWindowViewModel : SavingViewModel
	{
		#region Members
		private List<CountryEntry> countries;
		private CountryEntry selectedItem;
		private ICommand saveCommand;
		private CountryService countryService;
		private RebootService rebootService;
		private CountryEntry initialCountry;
		#endregion

		public CountryCodeWindowViewModel(Business.Connection connection, Business.Passwords.PasswordService passwordService, RebootService rebootService)
			: base(connection, passwordService)
		{
			this.rebootService = rebootService;
			// The service gets the passwordService field held by the base class, not the
			// constructor argument directly.
			this.countryService = new CountryService(connection, this.passwordService);
		}

		public bool SaveSuccessful { get; set; }

		public List<CountryEntry> Countries
		{
			get { return this.countries; }
			set
			{
				this.countries = value;
				RaisePropertyChanged(() => Countries);
			}
		}

		public CountryEntry SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				this.selectedItem = value;
				RaisePropertyChanged(() => SelectedItem);
			}
		}

		public string ReconnectNeededText
		{
			// Reuses the reboot message text, with the reboot menu name swapped for the reconnect
			// menu name.
			get { return RS485SettingsWindow.RebootNeededTextMessage.Replace(Resources.MainWindow.RebootField, Resources.MainWindow.ReconnectMenu); }
		}

		public override ICommand SaveCommand
		{
			get
			{
				return this.saveCommand ?? (this.saveCommand = new RelayCommand(param => SaveSelectedCountry()));
			}
		}

		public void ReconnectIfNoCountrySet()
		{
			// Acts only when no save succeeded in this window and the connection reports no
			// country code. The request is raised through the application dispatcher.
			if (!SaveSuccessful && !Connection.IsCountryCodeSet())
				System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(
					delegate
					{
						this.requestService.LaunchRequest("NoCountrySet");
					}
				));
		}

		protected override void ReadLoad()
		{
			Countries = this.countryService.ReadCountries();

			CountryEntry selected = this.countryService.ReadSelectedCountry();
			// The match is looked up inside Countries, so SelectedItem is the same instance the
			// list holds. The reference comparison in SaveSelectedCountry relies on that.
			SelectedItem = Countries.FirstOrDefault(c => c.IdCountry == selected.IdCountry && c.IdGridCode == selected.IdGridCode);

			this.initialCountry = SelectedItem;
		}

		private void SaveSelectedCountry()
		{
			SaveSuccessful = false;

			// This is a reference comparison, so picking another entry and then reselecting the
			// loaded one counts as no change.
			if (this.SelectedItem != this.initialCountry)
			{
				SaveSuccessful = this.countryService.SetCountry(this.SelectedItem);
				// This is updated even when the write fails, so saving again with the same
				// selection reports no changes instead of retrying.
				this.initialCountry = SelectedItem;

				if (SaveSuccessful)
				{
					// CloseWindow is handed over as the callback and closes the window through
					// CancelCommand.
					this.rebootService.RebootUI(this.Connection, true, true, CloseWindow);
				}
				else
				{
					ShowMessageBox(CountryCodeResources.ChangeCountryNoLongerPossible, MessageBoxImage.Error);
				}
			}
			else
			{
				// No changes made to form.
				ShowMessageBox(Messages.NoChangesMadeMessageText, MessageBoxImage.Asterisk);
			}
		}

		void CloseWindow()
		{
			CancelCommand.Execute(null);
		}
	}
}
