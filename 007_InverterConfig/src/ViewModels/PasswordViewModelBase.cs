using System.Collections.ObjectModel;
using Business;
using ComDLL.Device.DeviceParameters;
using InverterConfig.Resources;
using Business.Managers;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// Base for views that take a password: it validates it against the inverter in the background
    /// and stores it only once it has been found correct.
    /// </summary>
    public abstract class PasswordViewModelBase : MelriTroViewModelBase
    {
        #region Fields

        /// <summary>
        /// True if the password has been validated. False otherwise
        /// </summary>
        public bool PasswordValidated;

        /// <summary>
        /// True if the validating priocess is really onging, otherwise false
        /// </summary>
        private bool validating;

        /// <summary>
        /// The password level for what the input password should be validated
        /// </summary>
        private PasswordLevel passwordLevelSet;

        /// <summary>
        /// A string with the password that has been introduced
        /// </summary>
        private string passwordText;

        /// <summary>
        /// True when is the introduced password is correct,
        /// false when the introdued password is incorrect and
        /// null when has not been validated yet
        /// </summary>
        private bool? isPasswordCorrect;

        private bool isRequired;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PasswordViewModelBase class with the specified connection.
        /// </summary>
        /// <param name="connection">The inverter connection.</param>
        public PasswordViewModelBase(Connection connection)
            : base(connection)
        {
            this.PasswordLevelSet = PasswordLevel.NoPasswordSet;
            this.IsPasswordCorrect = null;

            this.ProgressViewModel = new ProgressViewModel();
        }

        public PasswordViewModelBase()
            : this(null)
        {
        }

        #endregion

        #region Properties

        public PasswordLevel PasswordLevelSet
        {
            get
            {
                return passwordLevelSet;
            }
            set
            {
                passwordLevelSet = value;
                RaisePropertyChanged("PasswordLevelSet");
            }
        }

        /// <summary>
        /// Gets or sets the password that has been introduced.
        /// Changing it resets the validation result.
        /// </summary>
        public string PasswordText
        {
            get
            {
                return passwordText;
            }
            set
            {
                // Setting the same text again keeps the earlier validation result; only a real
                // change clears it.
                if (passwordText != value)
                {
                    passwordText = value;
                    RaisePropertyChanged("PasswordText");

                    // A changed password must be validated again before IsReadyToSave or
                    // StorePassword accept it.
                    PasswordValidated = false;
                    IsPasswordCorrect = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a bool value indicated if the password has been introiduiced correctly or not.
        /// If the value is null, the password has not been validated yet.
        /// </summary>
        public bool? IsPasswordCorrect
        {
            get
            {
                return isPasswordCorrect;
            }
            set
            {
                isPasswordCorrect = value;
                RaisePropertyChanged("IsPasswordCorrect");
            }
        }

        /// <summary>
        /// Gets or sets a bool value indicated if the password is required or not
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return isRequired;
            }
            set
            {
                isRequired = value;
                RaisePropertyChanged("IsRequired");
            }
        }

        public ProgressViewModel ProgressViewModel
        {
            get;
            private set;
        }

        public bool IsReadyToSave
        {
            get
            {
                // Ready when the password was checked and is correct, or when the field is blank
                // and no password is required. A blank field with IsRequired set is never ready.
                return ((IsPasswordCorrect == true) || (string.IsNullOrWhiteSpace(PasswordText) && !IsRequired));
            }
        }

        #endregion Properties

        #region Methods

        public abstract bool PasswordIsValid();
        public abstract void CheckIfPasswordIsAlreadyStored();
        public abstract void CheckIfPasswordIsRequired(Collection<PasswordLevel> requiredPasswords);

        /// <summary>
        /// Validates the password asynchronously with an inverter connection
        /// </summary>
        public void Validate()
        {
            // Guards against starting a second validation while one is running, or checking a
            // password that was already validated.
            if (!PasswordValidated && !validating)
            {
                if (string.IsNullOrWhiteSpace(PasswordText))
                {
                    // A blank password counts as validated but neither right nor wrong, so
                    // IsReadyToSave depends only on IsRequired.
                    IsPasswordCorrect = null;
                    PasswordValidated = true;
                }
                else
                {
                    this.validating = true;
                    string checkedText = PasswordText;
                    this.ProgressViewModel.ExecuteProgressTask(Messages.ValidatingPasswordsMessageText, () =>
                    {
                        try
                        {
                            // PasswordIsValid runs on a background worker thread, so subclasses must
                            // not touch UI objects inside it.
                            bool result = PasswordIsValid();
                            if (PasswordText == checkedText)
                            {
                                IsPasswordCorrect = result;
                                PasswordValidated = true;
                            }
                        }
                        finally
                        {
                            // validating is cleared even if PasswordIsValid throws.
                            this.validating = false;
                        }
                    });
                }
            }
        }

        public void StorePassword()
        {
            // Only a password that has been checked as correct, and that has a real level, is
            // passed to PasswordManager.
            if (IsPasswordCorrect == true && PasswordLevelSet != PasswordLevel.NoPasswordSet && !string.IsNullOrWhiteSpace(PasswordText))
            {
                PasswordManager.StorePassword(PasswordLevelSet, PasswordManager.ParsePassword(PasswordText));
            }
            else
            {
                log.WarnFormat("Tried to store incorrect password in PasswordManager. Level is {0}", PasswordLevelSet);
            }
        }

        #endregion
    }
}
