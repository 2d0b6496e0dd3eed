using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using InverterConfig.ViewModels;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;

namespace InverterConfig.Views
{
    public partial class CountryCodeWindow : WindowBase
    {
        public CountryCodeWindow(Business.Connection connection):base()
        {
            InitializeComponent();
            this.DataContext = new CountryCodeWindowViewModel(connection);
            Loaded += CountryCodeWindow_Loaded;
        }

        private void CountryCodeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is only ever set in the constructor, so this cast cannot yield null
            // here; parameters are read once the window has loaded, not during construction.
            CountryCodeWindowViewModel vm = DataContext as CountryCodeWindowViewModel;

            vm.ReadParameters();
        }

        private void CountryCodeWindowClosing(object sender, CancelEventArgs e)
        {
            // IsEnabled stays false while the country code is being saved, and closing is refused
            // for as long as that lasts.
            if ((DataContext as CountryCodeWindowViewModel).IsEnabled == false)
            {
                OnRequestMessageBox(this, new RequestMessageBoxEventArgs(InverterConfig.Resources.CountryCodeWindow.SavingNotFinishedMesssage, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));

                e.Cancel = true; // Inhibit the window to be closed
            }
        }
    }
}
