using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Business;
using Business.Enums;
using Business.Passwords;
using InverterConfig.UI;
using InverterConfig.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ParticipantScanWindow.xaml
    /// </summary>
    public partial class ParticipantScanWindow : WindowBase
    {
        private ParticipantScanViewModel viewModel;

        public ParticipantScanWindow(Connection connection, PasswordService passwordService)
        {
            // Initial
            this.viewModel = new ParticipantScanViewModel(connection, passwordService);
            this.DataContext = viewModel; // Link viewmodel and view
            
            InitializeComponent();
        }


        private void participantScanWindow_ContentRendered(object sender, EventArgs e)
        {
            string message = CANParticipant.NumberSCBsFoundMessage;
            // "X" fills the count placeholder until a scan has reported how many participants were
            // found.
            viewModel.ScanningStatus = Business.Managers.StringManager.SafeFormat(message, "X");
        }

        private void participantScanWindow_Closing(object sender, CancelEventArgs e)
        {
            // Closing is refused only while the scan state is Busy; any other state lets the
            // window close.
            if (viewModel.IsScanning == ScanState.Busy)
            {
                ShowMessageBox(this,
                        new RequestMessageBoxEventArgs(
                            CANParticipant.ScanInProgressMessage,
                            AssemblyInformation.ProductName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation));

                e.Cancel = true; // Inhibit the window to be closed
                return;
            }
        }
    }
}
