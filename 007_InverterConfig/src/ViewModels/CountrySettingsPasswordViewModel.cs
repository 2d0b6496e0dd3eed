/*
 * Handles password entry for the country settings level; it matches CountryCodePasswordViewModel
 * except for the level and the parameter number checked.
 */
using Business;
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using System;
using System.Collections.ObjectModel;
using InverterConfig.ViewModels;

namespace InverterConfig.ViewModels
{
    public class CountrySettingsPasswordViewModel : PasswordViewModelBase
    {
        #region Constructor
        public CountrySettingsPasswordViewModel(Business.Connection connection)
            : base(connection)
        {
            this.PasswordLevelSet = PasswordLevel.CountrySettingsPassword;
        }
        #endregion

        #region Public methodes

        public override bool PasswordIsValid()
        {
            // Validates the entered text through PasswordManager against parameter number 154 on
            // the connection.
            return PasswordManager.PasswordIsValid(this.Connection, this.PasswordText, 154);
        }

        public override void CheckIfPasswordIsAlreadyStored()
        {
            if (PasswordManager.GetPassword(this.PasswordLevelSet) != 0)
            {
                this.IsPasswordCorrect = true;
            }
        }

        public override void CheckIfPasswordIsRequired(Collection<PasswordLevel> requiredPasswords)
        {
            // Only ever sets IsRequired to true. A level missing from the collection leaves an
            // earlier true value unchanged.
            if (requiredPasswords.Contains(this.PasswordLevelSet))
            {
                this.IsRequired = true;
            }
        }
        #endregion
    }
}
