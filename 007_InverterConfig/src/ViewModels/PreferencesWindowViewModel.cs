/*
 * Drives the preferences window's language choice. ReadParameters loads the available cultures as
 * name-to-display-name pairs and selects the saved language, and changing the selection enables
 * applying it. The OK command either closes the view directly or, if a change is pending, runs
 * ChangeLanguage as a progress task. That task switches the language, saves it to the user
 * settings, and raises LanguageChanged.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using InverterConfig.Helpers;
using InverterConfig.Interfaces;
using InverterConfig.Properties;
using InverterConfig.Resources;
using Microsoft.Win32;
using System.Windows;

namespace InverterConfig.ViewModels
{
    public class PreferencesWindowViewModel : SavingViewModel
    {
        #region Fields
        
        private ICommand okCommand;
        private int selectedLanguageIndex;
        private bool applyLanguageEnabled;

        #endregion Fields
        
        public PreferencesWindowViewModel()
        {   
        }

        #region Properties

        public ICommand OKCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // Created lazily on first access and then reused. The command parameter is
                    // ignored.
                    okCommand = new RelayCommand(param => OKCommandExecute());
                }

                return okCommand;
            }
        }

        #endregion Properties

        #region Events

        public event ViewEvent LanguageChanged;

        #endregion Events
        
        #region Properties

        public Dictionary<string, string> Languages
        {
            get;
            private set;
        }
        
        public int SelectedLanguageIndex
        {
            get { return selectedLanguageIndex; }
            set
            {
                // Compares against the current index, not the saved language. Starting at 0,
                // selecting 2 enables apply, and selecting 0 again still enables it because 0
                // differs from 2. Only re-setting the same index disables it.
                if (selectedLanguageIndex != value)
                {
                    selectedLanguageIndex = value;
                    ApplyLanguageEnabled = true;
                }
                else
                {
                    ApplyLanguageEnabled = false;
                }
                RaisePropertyChanged("SelectedLanguageIndex");
            }
        }
        
        public bool ApplyLanguageEnabled
        {
            get { return applyLanguageEnabled; }
            set
            {
                applyLanguageEnabled = value;
                RaisePropertyChanged("ApplyLanguageEnabled");
            }
        }
        
        #endregion Properties
        
        public void ReadParameters()
        {
            LoadLanguages();
            // Writes the field directly so loading does not go through the setter and switch apply
            // on. IndexOf gives -1 when the saved language is not among the keys. The index relies
            // on the same key enumeration order that ChangeLanguage uses with ElementAt.
            selectedLanguageIndex = Array.IndexOf(Languages.Keys.ToArray(), Settings.Default.CurrentLanguage);
            ApplyLanguageEnabled = false;
        }

        #region Callbacks

        protected void OKCommandExecute()
        {
            ef.Info("OKCommandExecute entered");

            // ReadParameters must have run first, because ChangeLanguage reads Languages.
            // OnCloseView is handed to the progress task, while the else branch closes the view at
            // once.
            if (ApplyLanguageEnabled)
            {
                ProgressViewModel.ExecuteProgressTask(
                Messages.ChangingLanguageMessageText, ChangeLanguage, OnCloseView);
            }
            else
            {
                OnCloseView();
            }

            ef.Info("OKCommandExecute exited");
        }

        #endregion Callbacks

        #region Auxiliary
        
        private void LoadLanguages()
        {
            Languages = new Dictionary<string, string>();
            
            foreach (System.Globalization.CultureInfo info in LanguageManager.AllLanguages)
            {
                // Keys are culture names, and values are native names with the first letter raised
                // to upper case. For example, "es" with native name "español" becomes "Español".
                Languages.Add(info.Name, info.NativeName.First().ToString().ToUpper() + info.NativeName.Substring(1));
            }
        }
        #endregion Auxiliary
        #region Event handlers

        private void OnLanguageChanged()
        {
            ef.Info("OnLanguageChanged entered");

            if (LanguageChanged != null)
            {
                LanguageChanged(this, new EventArgs());
            }

            ef.Info("OnLanguageChanged exited");
        }

        #endregion Event handlers
        private void ChangeLanguage()
        {
            ef.Info("ChangeLanguage entered");

            // Maps the selected index back to its culture name through the same key order used
            // when loading.
            string selectedLanguageKey = Languages.Keys.ElementAt(SelectedLanguageIndex);

            // The four increments add up to 30 + 20 + 30 + 20 = 100.
            ProgressViewModel.ProgressValue += 30;

            LanguageManager.UseLanguage(selectedLanguageKey);

            Settings.Default.CurrentLanguage = selectedLanguageKey;
            // A failed save is caught and recorded, so the language still switches for this
            // session but may not persist.
            try
            {
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                ef.Error("Unable to save configuration", ex);
            }

            ProgressViewModel.ProgressValue += 20;

            OnLanguageChanged();

            ProgressViewModel.ProgressValue += 30;

            ApplyLanguageEnabled = false;

            ProgressViewModel.ProgressValue += 20;

            ef.Info("ChangeLanguage exited");
        }
    }
}
