using System.Windows.Input;
using InverterConfig.Helpers;
using InverterConfig.Properties;

namespace InverterConfig.UI.UpdateSettings
{
    /// <summary>
    /// View model for the update settings window.
    /// </summary>
    public class UpdateSettingsWindowViewModel : InverterConfigViewModelBase
    {
        private bool disableUpdateCheck;
        private ICommand saveCommand;

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DisableUpdateCheck"/> is checked
        /// </summary>
        public bool DisableUpdateCheck
        {
            get
            {
                return disableUpdateCheck;
            }

            set
            {
                disableUpdateCheck = value;
                RaisePropertyChanged("DisableUpdateCheck");
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public ICommand SaveCommand 
        { 
            get 
            {
                // The command is created on first access and then reused, so bindings keep the
                // same instance.
                saveCommand = saveCommand ?? new RelayCommand(param => SaveCommandExecute());
                return saveCommand;
            } 
        }

        /// <summary>
        /// Initializes the UI
        /// </summary>
        public void Initialize()
        {
            // Shows the stored setting, so closing without saving leaves it unchanged.
            DisableUpdateCheck = Settings.Default.DisableUpdateCheck;
        }

        /// <summary>
        /// Executes <see cref="SaveCommand"/>.
        /// </summary>
        protected void SaveCommandExecute()
        {
            Settings.Default.DisableUpdateCheck = DisableUpdateCheck;
            // An exception from Save is not caught here, so the window stays open if saving fails.
            Settings.Default.Save();
            // The save command closes the window through the cancel command once the setting has
            // been persisted.
            CancelCommand.Execute(null);
        }
    }
}
