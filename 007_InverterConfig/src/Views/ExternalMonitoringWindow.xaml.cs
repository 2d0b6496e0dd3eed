/*
 * Shows the external monitoring window for a connection. The constructor binds a new view model.
 * Once the window has loaded, its parameters are read on a background task while a wait cursor is
 * shown. Closing the window stops the voltage monitoring held by that view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Business;
using InverterConfig.ViewModels;
using System.Threading.Tasks;
using System.ComponentModel;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ExternalMonitoringWindow.xaml
    /// </summary>
    public partial class ExternalMonitoringWindow : WindowBase
    {

        /// <summary>
        /// The ViewModel for this Window.
        /// </summary>
        private ExternalMonitoringViewModel vm;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public ExternalMonitoringWindow(Connection connection) : base(connection)
        {
            this.InitializeComponent();
            vm = new ExternalMonitoringViewModel(Connection);
            this.DataContext = vm;
        }

        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs the read off the UI thread so the window stays responsive. Cursor changes and
            // message boxes go back through the Dispatcher because Mouse.OverrideCursor and
            // MessageBox belong to the UI thread.
            Task.Factory.StartNew(() =>
                {
                    this.Dispatcher.Invoke(new Action(() => { System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; }));
                    // If ReadParameters throws, the error is shown to the user and the wait
                    // cursor is reset.
                    try
                    {
                        this.vm.ReadParameters();
                    }
                    catch (Exception ex)
                    {
                        // The arrow is restored before the message box so the user does not see a
                        // wait cursor while reading the error.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                            MessageBox.Show(this, ex.Message);
                        }));
                    }
                    finally
                    {
                        this.Dispatcher.Invoke(new Action(() => { System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow; }));
                    }
                });
        }

        private void externalMonitoringWindow_Closing(object sender, CancelEventArgs e)
        {
            vm.ActualVoltageReadingViewModel.StopMonitoring();
        }
    }

}
