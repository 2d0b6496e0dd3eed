/*
 * Window code-behind that, once the window has loaded, has its view model read the RS485
 * parameters.
 */
using System.Windows;

namespace InverterConfig.UI.RS485
{
    /// <summary>
    /// Interaction logic for RS485SettingsWindow.xaml
    /// </summary>
    public partial class RS485SettingsWindow : WindowBase
    {
        public RS485SettingsWindow()
        {
            InitializeComponent();
        }

        private void rs485SettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be an RS485SettingsViewModel when Loaded fires.
            var rs485ViewModel = DataContext as RS485SettingsViewModel;
            rs485ViewModel.ReadParameters();
        }

    }
}
