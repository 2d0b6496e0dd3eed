/*
 * Backs the language dialog: ReadParameters fills Languages, a map from culture name to display
 * name built from LanguageManager.AllLanguages, and selects the stored current language. Changing
 * SelectedLanguageIndex toggles ApplyLanguageEnabled. When that flag is set, the OK command runs
 * ChangeLanguage as a progress task and then closes the window through the inherited
 * CancelCommand; otherwise it only closes. ReadParameters must run first, because Languages stays
 * null until LoadLanguages assigns it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;

namespace InverterConfig.UI.Language
{
	public class LanguageWindowViewModel : SavingViewModel
	{
		private ICommand okCommand;
		private int selectedLanguageIndex;
		private bool applyLanguageEnabled;

		public LanguageWindowViewModel()
		{
		}

		public ICommand OKCommand
		{
			get 
			{
				// Creates the RelayCommand on first access and caches it, so every binding gets
				// the same instance.
				return this.okCommand ?? (this.okCommand = new RelayCommand(param => this.OKCommandExecute()));
			}
		}

		public Dictionary<string, string> Languages { get; private set; }

		public int SelectedLanguageIndex 
		{
			get
			{
				return this.selectedLanguageIndex;
			}
			set
			{
				// The new value is compared with the index held now, not with the stored language.
				// Moving from 0 to 2 enables Apply, and writing 2 again disables it.
				if (this.selectedLanguageIndex != value)
				{
					this.selectedLanguageIndex = value;
					this.ApplyLanguageEnabled = true;
				}
				else
				{
					this.ApplyLanguageEnabled = false;
				}
				this.RaisePropertyChanged("SelectedLanguageIndex");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the "Apply" language button is enabled.
		/// </summary>
		public bool ApplyLanguageEnabled
		{
			get
			{
				return this.applyLanguageEnabled;
			}
			set
			{
				this.applyLanguageEnabled = value;
				this.RaisePropertyChanged("ApplyLanguageEnabled");
			}
		}

		/// <summary>
		/// Loads the available languages and selects the current one.
		/// </summary>
		public void ReadParameters()
		{
			this.LoadLanguages();
			// The window reads this after its bindings, so the list and the index are announced.
			this.RaisePropertyChanged("Languages");
			// The field is written directly so that the setter does not enable Apply. IndexOf
			// gives -1 when the stored culture is not a key. ChangeLanguage reads the same
			// dictionary's key order through ElementAt, so the index and the culture name match.
			this.selectedLanguageIndex = System.Array.IndexOf(Languages.Keys.ToArray(), Settings.Default.CurrentLanguage);
			this.RaisePropertyChanged("SelectedLanguageIndex");
			// Set through the property so that the bound Apply button is refreshed.
			this.ApplyLanguageEnabled = false;
		}

		/// <summary>
		/// Changes the language if a new one was selected, then closes the window.
		/// </summary>
		protected void OKCommandExecute()
		{
            Logger.Info("OKCommandExecute entered");
			// ApplyLanguageEnabled also serves as the flag that a different language was picked.
			if (this.ApplyLanguageEnabled)
			{
				// Passes ChangeLanguage as the work and CloseWindow as the follow-up action.
				this.ProgressViewModel.ExecuteProgressTask(Messages.ChangingLanguageMessageText, this.ChangeLanguage, this.CloseWindow);
			}
			else
			{
				this.CloseWindow();
			}
            Logger.Info("OKCommandExecute exited");
		}

		private void CloseWindow()
		{
			this.CancelCommand.Execute(null);
		}

		private void LoadLanguages()
		{
			this.Languages = new Dictionary<string, string>();
			foreach (var language in LanguageManager.AllLanguages)
			{
				// Upper-cases only the first character of the native name, so "deutsch" becomes
				// "Deutsch". First() throws on an empty name, and Add throws on a repeated culture
				// name.
				this.Languages.Add(language.Name, language.NativeName.First().ToString().ToUpper() + language.NativeName.Substring(1));
			}
		}

		private void ChangeLanguage()
		{
            Logger.Info("ChangeLanguage entered");
			string cultureInfoName = this.Languages.Keys.ElementAt(this.SelectedLanguageIndex);

			// The four steps add 30, 20, 30 and 20, which is 100 in total.
			this.ProgressViewModel.ProgressValue += 30;

			LanguageManager.UseLanguage(cultureInfoName);
			Settings.Default.CurrentLanguage = cultureInfoName;
			// A failed save is only logged. The language has already been switched for this
			// session but is not stored for the next start.
			try
			{
				Settings.Default.Save();
			}
			catch (System.Exception ex)
			{
                Logger.Error("Unable to save configuration", ex);
			}

			this.ProgressViewModel.ProgressValue += 20;

			// Sent only after the culture is switched and the setting is written.
			this.requestService.LaunchRequest("LanguageChanged");

			this.ProgressViewModel.ProgressValue += 30;

			this.ApplyLanguageEnabled = false;

			this.ProgressViewModel.ProgressValue += 20;

            Logger.Info("ChangeLanguage exited");
		}
	}
}
