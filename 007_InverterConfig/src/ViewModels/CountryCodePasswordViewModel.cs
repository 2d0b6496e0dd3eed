/*
 * Handles password entry for the country password level, validating through PasswordManager
 * against the connected device.
 */
using Business;
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using System;
using System.Collections.ObjectModel;

namespace InverterConfig.ViewModels
{
    public class CountryCodePasswordViewModel : PasswordViewModelBase
    {
        #region Constructor
        public CountryCodePasswordViewModel(Business.Connection connection)
            : base(connection)
        {
            this.PasswordLevelSet = PasswordLevel.CountryPassword;
        }
        #endregion

        #region Public methodes

        public override bool PasswordIsValid()
        {
            // Checks the entered text against parameter number 150 on the connection, the same
            // number that CountryCodeWindowViewModel reads and saves.
            return PasswordManager.PasswordIsValid(this.Connection, this.PasswordText, 150);
        }

        public override void CheckIfPasswordIsAlreadyStored()
        {
            // A stored value of zero counts as no password. This check and
            // CheckIfPasswordIsRequired only ever set their flags to true, never back to false.
            if (PasswordManager.GetPassword(this.PasswordLevelSet) != 0)
            {
                this.IsPasswordCorrect = true;
            }
        }

        public override void CheckIfPasswordIsRequired(Collection<PasswordLevel> requiredPasswords)
        {
            if (requiredPasswords.Contains(this.PasswordLevelSet))
            {
                this.IsRequired = true;
            }
        }
        #endregion
    }
}
