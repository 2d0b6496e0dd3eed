/*
 * Collects the standard, country-settings and country-code passwords in one dialog and writes them
 * to the device. The constructor builds one sub-view-model per password and lets each check for a
 * stored password and whether it is required. The OK command validates all three on a background
 * worker. When the worker completes, the three IsReadyToSave flags decide whether the passwords
 * are stored and the view closed; otherwise the dialog stays open. Cancel closes the view
 * directly.
 */
#region Using Directives

using ComDLL.Protocols;
using ComDLL.Protocols.Uss;
using ComDLL.Device.DeviceParameters;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Business;
using Business.Managers;

#endregion

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// View model for entering passwords
    /// </summary>
    public class GeneralPasswordsViewModel : MelriTroViewModelBase
    {
        #region Members

        /// <summary>Command for OK clicked</summary>
        private ICommand okCommand;

        /// <summary>Command for Cancel clicked</summary>
        private ICommand cancelCommand;
        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralPasswordsViewModel"/> class.
        /// </summary>
        /// <param name="requiredPasswords">The required passwords.</param>
        /// <param name="connection">The connection.</param>
        public GeneralPasswordsViewModel(Collection<PasswordLevel> requiredPasswords, Connection connection)
            : base( connection )
        {
            // For each password, the stored-password check runs before the required-password check
            // against requiredPasswords.
            StandardPassword = new StandardPasswordViewModel(connection);
            StandardPassword.CheckIfPasswordIsAlreadyStored();
            StandardPassword.CheckIfPasswordIsRequired(requiredPasswords);

            CountrySettingsPassword = new CountrySettingsPasswordViewModel(connection);
            CountrySettingsPassword.CheckIfPasswordIsAlreadyStored();
            CountrySettingsPassword.CheckIfPasswordIsRequired(requiredPasswords);

            CountryCodePassword = new CountryCodePasswordViewModel(connection);
            CountryCodePassword.CheckIfPasswordIsAlreadyStored();
            CountryCodePassword.CheckIfPasswordIsRequired(requiredPasswords);            
        }

        #endregion Constructor

        #region Properties

        #region Commands

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>
        /// The ok command.
        /// </value>
        public ICommand OkCommand
        {
            get
            {
                // Created on first read and reused afterwards, so bindings get the same command
                // instance each time.
                if (okCommand == null)
                {
                    okCommand = new RelayCommand(param => ExecuteOkButton());
                }
                return okCommand;
            }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public override ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    // Overrides the base command; cancelling calls OnCloseView directly, skipping
                    // validation and SavePasswords.
                    cancelCommand = new RelayCommand(param => OnCloseView());
                }
                return cancelCommand;
            }
        }
        #endregion Commands

        public StandardPasswordViewModel StandardPassword { get; set; }

        public CountrySettingsPasswordViewModel CountrySettingsPassword { get; set; }

        public CountryCodePasswordViewModel CountryCodePassword { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Validation runs on a BackgroundWorker started here; the save decision waits for its
        /// completion event.
        /// </summary>
        protected void ExecuteOkButton()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each password is validated, and if its text is null, empty or whitespace, the
            // stored-password check is repeated for it.
            StandardPassword.Validate();
            if (string.IsNullOrWhiteSpace(StandardPassword.PasswordText))
            {
                StandardPassword.CheckIfPasswordIsAlreadyStored();
            }

            CountrySettingsPassword.Validate();
            if (string.IsNullOrWhiteSpace(CountrySettingsPassword.PasswordText))
            {
                CountrySettingsPassword.CheckIfPasswordIsAlreadyStored();
            }

            CountryCodePassword.Validate();
            if (string.IsNullOrWhiteSpace(CountryCodePassword.PasswordText))
            {
                CountryCodePassword.CheckIfPasswordIsAlreadyStored();
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Saving needs all three sub-view-models to be ready; if any one is not, nothing is
            // stored and the dialog remains open.
            if (StandardPassword.IsReadyToSave && CountrySettingsPassword.IsReadyToSave && CountryCodePassword.IsReadyToSave)
            {
                SaveAndClose();
            }
        }

        private void SaveAndClose()
        {
            SavePasswords();
            OnCloseView();
        }

        /// <summary>
        /// Saves all passwords.
        /// </summary>
        private void SavePasswords()
        {
            // Makes up to three attempts. A UssNoReplyException jumps to the loop condition, and
            // the next attempt stores all three passwords again from the first. If attempts with
            // retryCount 0, 1 and 2 all fail, ++retryCount reaches 3, the loop ends and the method
            // returns without rethrowing. Other exception types are not caught here.
            int retryCount = 0;
            do
            {
                try
                {
                    StandardPassword.StorePassword();
                    CountrySettingsPassword.StorePassword();
                    CountryCodePassword.StorePassword();
                }
                catch (UssNoReplyException ex)
                {
                    ef.Error("Passwords window:", ex);
                    continue;
                }
                // Reached only when all three stores succeed, ending the loop before the retry
                // count is touched.
                break;
            } while (++retryCount < 3);
        }

        #endregion Methods
    }
}
