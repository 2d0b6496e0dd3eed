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
using Business.Event_Args;
using InverterConfig.Resources;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ParameterImportWindow.xaml
    /// </summary>
    public partial class ParameterImportWindow : WindowBase
    {
        private ParameterImportViewModel viewModel;

        public ParameterImportWindow(Connection connection):base(connection)
        {
            InitializeComponent();
            this.viewModel = new ParameterImportViewModel(connection);
            this.DataContext = this.viewModel;
        }

        private void ParameterImportWindowClosing(object sender, CancelEventArgs e)
        {
            if (viewModel.IsSaving)
            {
                // Closing is only refused while the inverter is still connected, because only then
                // can the import still finish.
                if (Connection.IsApplicationConnectedToInverter == true)
                {
                    OnRequestMessageBox(this,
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
