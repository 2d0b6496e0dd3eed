using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace InverterConfig.UI.EthernetConfig
{ 
    public partial class EthernetConfigurationWindow : WindowBase
    {
        public EthernetConfigurationWindow()
        {
            InitializeComponent();
        }

        private void ipSettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            EthernetConfigurationViewModel vm = DataContext as EthernetConfigurationViewModel;

            Task.Factory.StartNew(() =>
            {
                Dispatcher.Invoke(
                    new Action(() => { Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; }));
                // Runs on a pool thread so the window stays responsive; the cursor changes must be
                // marshalled back to the UI thread. If ReadParameters throws, the error is shown
                // and the wait cursor is reset; vm is null when DataContext is not this view model type.
                try
                {
                    vm.ReadParameters();
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                        System.Windows.MessageBox.Show(this, ex.Message, Helpers.AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
                Dispatcher.Invoke(
                    new Action(() => { Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow; }));
            });
        }
    }
}
