using System.Security;
using Business.Passwords;

namespace InverterConfig.UI.Passwords
{
    /// <summary>
    /// View model of the password window: the passwords entered are sent to the device through the
    /// PasswordService, which unlocks the levels they belong to.
    /// </summary>
    public class PasswordWindowViewModel : SavingViewModel
    {
        /// <summary>
        /// Creates the view model on the password service's connection.
        /// </summary>
        /// <param name="passwordService">The password service.</param>
        public PasswordWindowViewModel(PasswordService passwordService)
            : base(passwordService.Connection, passwordService)
        {
        }

        /// <summary>
        /// Sends the entered passwords (empty ones are skipped) to the device and closes the window.
        /// </summary>
        /// <param name="passwords">The passwords as entered.</param>
        public void SendPasswords(SecureString[] passwords)
        {
            passwordService.SecurePassword = passwords;
            passwordService.SendPasswordToDevice();
            CancelCommand.Execute(null);
        }
    }
}
