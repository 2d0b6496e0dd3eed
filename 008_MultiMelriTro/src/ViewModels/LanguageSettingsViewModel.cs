namespace MultiMelriTro.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Helpers;

    using log4net;

    using Properties;

    /// <summary>
    ///     Handles the interaction '...' between the logic and the view of the language
    ///     settings window. M: UserInteractions V: LanguageSettingsView VM:
    ///     LanguageSettingsViewModel
    /// </summary>
    public class LanguageSettingsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        ///     The Apply language was enabled.
        /// </summary>
        private bool applyLanguageEnabled;

        /// <summary>
        ///     The action performed when ok button is pushed: perform operation: change
        ///     language if needed, close the window.
        /// </summary>
        private ICommand okCommand;

        /// <summary>
        ///     The selected language index.
        /// </summary>
        private int selectedLanguageIndex;

        /// <summary>
        /// The public field bypasses the Languages property and its change notification.
        /// </summary>
        public Dictionary<string, string> languages;

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when language changed.
        /// </summary>
        public event ViewEvent LanguageChanged;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the languages displayed in the combobox.
        /// </summary>
        /// <value>The languages.</value>
        public Dictionary<string, string> Languages
        {
            get
            {
                return this.languages;
            }

            private set
            {
                this.languages = value;
                this.OnPropertyChanged("Languages");
            }
        }

        /// <summary>
        ///     Gets or sets the index of the selected language.
        /// </summary>
        /// <value>The index of the selected language.</value>
        public int SelectedLanguageIndex
        {
            get
            {
                return this.selectedLanguageIndex;
            }

            set
            {
                // Assigning a new index enables Apply, while assigning the current index disables
                // it again. Because of this, InitializeAllLanguage resets the flag explicitly
                // after the first assignment.
                if (this.selectedLanguageIndex != value)
                {
                    this.selectedLanguageIndex = value;
                    this.ApplyLanguageEnabled = true;
                }
                else
                {
                    this.ApplyLanguageEnabled = false;
                }

                this.OnPropertyChanged("SelectedLanguageIndex");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether apply language was enabled.
        /// </summary>
        /// <value><c>true</c> if apply language was enabled; otherwise, <c>false</c>.</value>
        public bool ApplyLanguageEnabled
        {
            get
            {
                return this.applyLanguageEnabled;
            }

            set
            {
                this.applyLanguageEnabled = value;
                this.OnPropertyChanged("ApplyLanguageEnabled");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes all languages.
        /// </summary>
        public void InitializeAllLanguage()
        {
            this.LoadLanguages();
            // Keys are culture names and values are the display names. IndexOf gives -1 when the
            // saved language is not in the list.
            this.SelectedLanguageIndex = Array.IndexOf(this.Languages.Keys.ToArray(), Settings.Default.CurrentLanguage);
            this.ApplyLanguageEnabled = false;
        }


        /// <summary>
        ///     Loads the languages and displays the language selected.
        /// </summary>
        private void LoadLanguages()
        {
            this.Languages = new Dictionary<string, string>();

            foreach (var lang in LanguageManager.AllLanguages)
            {
                // Capitalises the first letter of the native name for display; an empty native
                // name would throw here. Adding two cultures with the same Name throws.
                this.Languages.Add(lang.Name, lang.NativeName.First().ToString().ToUpper() + lang.NativeName.Substring(1));
            }
        }

        /// <summary>
        ///     Supplies new Action to OKCommand.
        /// </summary>
        private void OKCommandExecute()
        {
            this.Logger.Info("OKCommandExecute entered");

            if (this.ApplyLanguageEnabled)
            {
                // The language change runs on a background task, and the window closes only after
                // it finishes, whether it succeeded or failed. The LanguageChanged handlers and
                // property notifications therefore run off the UI thread.
                Task.Factory.StartNew(() => this.ChangeLanguage()).ContinueWith(e => this.OnCloseView());
            }
            else
            {
                // With nothing to apply, OK just closes the window.
                this.OnCloseView();
            }

            this.Logger.Info("OKCommandExecute exited");
        }

        /// <summary>
        ///     Raises the event LanguageChanged.
        /// </summary>
        private void OnLanguageChanged()
        {
            this.Logger.Info("OnLanguageChanged entered");
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var languageChangedEvent = this.LanguageChanged;
            if (languageChangedEvent != null)
            {
                languageChangedEvent(this, new EventArgs());
            }

            this.Logger.Info("OnLanguageChanged exited");
        }

        /// <summary>
        ///     Changes the language.
        /// </summary>
        private void ChangeLanguage()
        {
            this.Logger.Info("ChangeLanguage entered");

            // ElementAt relies on the dictionary keeping the order in which LoadLanguages inserted
            // entries, so that the index matches the combobox.
            var selectedLanguage = this.Languages.Keys.ElementAt(this.SelectedLanguageIndex);
            LanguageManager.UseLanguage(selectedLanguage);

            Settings.Default.CurrentLanguage = selectedLanguage;

            // A failed save is only logged, so the language still switches for this session even
            // if it is not persisted.
            try
            {
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                this.Logger.Error("Unable to save configuration", ex);
            }

            this.OnLanguageChanged();
            this.ApplyLanguageEnabled = false;

            this.Logger.Info("ChangeLanguage exited");
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSettingsViewModel"/> class.
        /// </summary>
        public LanguageSettingsViewModel()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OKCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand(param => this.OKCommandExecute());
                }

                return this.okCommand;
            }
        }

        #endregion
    }
}
