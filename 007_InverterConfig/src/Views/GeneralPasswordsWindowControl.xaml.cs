/*
 * Code-behind for a password dialog view. Once loaded, it takes the passwords view model from
 * DataContext, moves keyboard focus to the first password box that needs input, and makes each box
 * check its matching view model entry when the box loses focus. The viewModel field is set only in
 * ControlLoaded, so the lost-focus handlers depend on Loaded having run first.
 */
using System.Windows;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for GeneralPasswordsWindowControl.xaml
    /// </summary>
    public partial class GeneralPasswordsWindowControl : ViewControlBase
    {
        private GeneralPasswordsViewModel viewModel;
        
        public GeneralPasswordsWindowControl()
        {
            InitializeComponent();
        }

        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            viewModel = (GeneralPasswordsViewModel)DataContext;
            
            FocusFirstRequiredPassword();
        }

        private void FocusFirstRequiredPassword()
        {
            // Checks run in a fixed order: standard, country settings, then country code. If none
            // of them is required, focus falls back to the standard box.
            if (viewModel.StandardPassword.IsRequired)
            {
                stdPassword.Focus();
            }
            else if (viewModel.CountrySettingsPassword.IsRequired)
            {
                csPassword.Focus();
            }
            else if (viewModel.CountryCodePassword.IsRequired)
            {
                ccPassword.Focus();
            }
            else stdPassword.Focus();
        }

        private void CountryCodePasswordBoxLostFocus(object sender, RoutedEventArgs e)
        {
            viewModel.CountryCodePassword.Validate();
        }

        private void CountrySettingsPasswordBoxLostFocus(object sender, RoutedEventArgs e)
        {
            viewModel.CountrySettingsPassword.Validate();
        }

        private void UserPasswordBoxLostFocus(object sender, RoutedEventArgs e)
        {
            viewModel.StandardPassword.Validate();
            // After validation, an empty or whitespace-only standard password starts a check for a
            // password that is already stored.
            if (string.IsNullOrWhiteSpace(viewModel.StandardPassword.PasswordText))
            {
                viewModel.StandardPassword.CheckIfPasswordIsAlreadyStored();
            }
        }
    }
}
