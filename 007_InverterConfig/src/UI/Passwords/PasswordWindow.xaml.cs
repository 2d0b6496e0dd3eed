using System.Security;
using System.Windows;

namespace InverterConfig.UI.Passwords
{
    /// <summary>
    /// Window in which the user enters the standard, country settings and country code passwords.
    /// </summary>
    public partial class PasswordWindow : WindowBase
    {
        /// <summary>
        /// Creates the window; WindowFactory sets its view model.
        /// </summary>
        public PasswordWindow()
        {
            InitializeComponent();
            Loaded += (sender, e) => stdPassword.Focus();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            var viewModel = (PasswordWindowViewModel)DataContext;
            viewModel.SendPasswords(new SecureString[] { stdPassword.SecurePassword, csPassword.SecurePassword, ccPassword.SecurePassword });
        }
    }
}
