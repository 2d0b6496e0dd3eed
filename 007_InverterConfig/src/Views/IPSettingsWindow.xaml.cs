/*
 * Code-behind for a window that binds an IPSettingsViewModel and reads its parameters when the
 * window loads. The read runs on a background task, and all cursor changes and error messages are
 * marshalled back to the UI thread through the Dispatcher.
 */
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System;
using InverterConfig.ViewModels;
using Business;
using System.Windows.Controls;

namespace InverterConfig.Views
{
    public partial class IPSettingsWindow : WindowBase
    {
        private IPSettingsViewModel vm;

        public IPSettingsWindow(Connection connection)
            : base(connection)
        {
            InitializeComponent();
            
            // Uses the base class's Connection property, which is filled by base(connection)
            // above, rather than the constructor argument.
            vm = new IPSettingsViewModel(Connection);

            this.DataContext = vm;

        }

        private void ipSettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // ReadParameters runs on a pool thread so the window can finish loading and stay
            // responsive while the values are fetched.
            Task.Factory.StartNew(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                    }));

                    try
                    {
                        vm.ReadParameters();
                    }
                    catch (Exception ex)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The cursor is reset before the message box so the error is not shown
                            // under the wait cursor; the finally block then resets it again.
                            Mouse.OverrideCursor = Cursors.Arrow;
                            MessageBox.Show(this, ex.Message);
                        }));
                    }
                    finally
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            Mouse.OverrideCursor = Cursors.Arrow;
                        }));
                    }
                }
            );
        }
    }
}
