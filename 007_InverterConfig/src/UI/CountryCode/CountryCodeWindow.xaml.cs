using System.Windows;
using System.Threading.Tasks;
using InverterConfig.Properties;
using InverterConfig.Helpers;
using System.ComponentModel;

namespace InverterConfig.UI.CountryCode
{
    /// <summary>
    /// Interaction logic for CountryCodeWindow.xaml
    /// </summary>
    public partial class CountryCodeWindow : WindowBase
    {
        /// <summary>
        /// The constructor of the view
        /// </summary>
        public CountryCodeWindow()
        {
            InitializeComponent();
            Loaded += CountryCodeWindow_Loaded;
        }

        private void CountryCodeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as CountryCodeWindowViewModel;
            // Throws if the DataContext is not this view model; it must be set before the window
            // loads.
            viewModel.ReadParameters();
        }

        private void CountryCodeWindowClosing(object sender, CancelEventArgs e)
        {
            var viewModel = DataContext as CountryCodeWindowViewModel;

            if (viewModel != null)
            {
                //Reject the closing of the window
                if (!viewModel.IsEnabled)
                {
                    ShowMessageBox(this, new EventArguments.RequestMessageBoxEventArgs(InverterConfig.Resources.CountryCodeWindow.SavingNotFinishedMesssage, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
                    e.Cancel = true;
                    return;
                }
                //Start a new task that waits for the window to close,
                //then reconnect
                Task.Factory.StartNew(() => viewModel.ReconnectIfNoCountrySet());
            }
        }
    }
}
