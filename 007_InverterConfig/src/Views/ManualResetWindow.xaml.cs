using System.Linq;
using System.Windows;
using System.Windows.Controls;
using InverterConfig.UI;
using InverterConfig.ViewModels;
using Business;
using Business.Passwords;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ManualResetWindow.xaml
    /// </summary>
    public partial class ManualResetWindow : WindowBase
    {
        /// <summary>
        /// Unlike most windows here, the read is left until Loaded so the window appears before the
        /// device is queried.
        /// </summary>
        public ManualResetWindow(Connection connection, PasswordService passwordService)
        {
            this.InitializeComponent();
            ManualResetViewModel viewModel = new ManualResetViewModel(connection, passwordService);
            // Create the DataContext  
            DataContext = viewModel;

        }
        /// <summary>
        /// Reads the parameters from the device when loaded 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manualResetWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Cast the DataContext
            ManualResetViewModel viewModel = this.DataContext as ManualResetViewModel;
            // The DataContext is checked by type, so nothing is read if it has been replaced.
            if (viewModel != null)
            {
                viewModel.ReadParameters();
            }

        }
    }
}
