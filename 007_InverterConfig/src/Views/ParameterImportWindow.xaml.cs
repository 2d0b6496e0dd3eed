using System.Windows;
using System.Windows.Controls;
using Business;
using Business.Enums;
using Business.Exceptions;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;
using InverterConfig.Views;
using InverterConfig.ViewModels;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UI;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ParameterImportWindow.xaml
    /// </summary>
    public partial class ParameterImportWindow : WindowBase
    {
        private ParameterImportViewModel viewModel;

        public ParameterImportWindow(Connection connection)
        {
            InitializeComponent();
            this.viewModel = new ParameterImportViewModel(connection);
            this.DataContext = this.viewModel;
        }

        /// <summary>
        /// Shows the window as a dialog over the main window; after an import the main window reads
        /// the parameters again.
        /// </summary>
        public void Launch()
        {
            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowDialog();
            if (viewModel.RefreshParametersNeeded)
            {
                ((UI.MainWindow.MainWindowViewModel)Owner.DataContext).ReadParameters();
            }
        }

        private void ParameterImportWindowClosing(object sender, CancelEventArgs e)
        {
            if (viewModel.IsSaving)
            {
                // Closing is only refused while the inverter is still connected, because only then
                // can the import still finish.
                if (viewModel.Connection.IsApplicationConnectedToInverter == true)
                {
                    ShowMessageBox(this,
                        new InverterConfig.EventArguments.RequestMessageBoxEventArgs(
                            InverterConfig.Resources.ParameterImportWindow.ImportNotFinishedMessage,
                            AssemblyInformation.ProductName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation));
                    e.Cancel = true; // Inhibit the window to be closed
                }
                else
                {
                    // Inverter wurde während des Schreibvorgangs getrennt
                    viewModel.Busy = false;
                    viewModel.IsSaving = false;
                    e.Cancel = true; // reset ui, but do not close the window
                }
            }
        }
    }
}
