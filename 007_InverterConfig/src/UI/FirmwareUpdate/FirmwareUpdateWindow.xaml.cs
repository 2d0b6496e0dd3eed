/*
 * Shows a failure dialog when a "FirmwareUpdateFailed" notification arrives and, if the user
 * agrees, has the view model create a report email. When the window closes, it asks the view model
 * to reconnect if the view model says a reconnect is needed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using WPFCustomMessageBox;

namespace InverterConfig.UI.FirmwareUpdate
{
    public partial class FirmwareUpdateWindow : WindowBase
    {
        public FirmwareUpdateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base handler runs first so shared notifications are still handled; other
        /// notifications are ignored here.
        /// </summary>
        protected override void NotificationMessageHandler(NotificationMessage<Object[]> message)
        {
            base.NotificationMessageHandler(message);
            switch (message.Notification)
            {
                case "FirmwareUpdateFailed":
                    ShowFirmwareUpdateFailedMessage();
                    break;
            }
        }

        private void ShowFirmwareUpdateFailedMessage()
        {
            // Invoke runs the dialog on the application's UI thread, whichever thread delivered
            // the notification.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageBoxResult result = CustomMessageBox.ShowOKCancel(
                    InverterConfig.Resources.FirmwareUpdateWindow.FirmwareUpdateFailed,
                    AssemblyInformation.ProductName,
                    Messages.SendErrorReport,
                    Messages.DontSend,
                    MessageBoxImage.Exclamation);

                // Only OK (send report) leads to any action. If DataContext is not the firmware
                // view model, an error box is shown instead of the email.
                if (result == MessageBoxResult.OK)
                {
                    FirmwareUpdateWindowViewModel vm = DataContext as FirmwareUpdateWindowViewModel;
                    if (vm != null)
                    {
                        vm.CreateReportEMail();
                    }
                    else
                    {
                        ShowMessageBox(this, new RequestMessageBoxEventArgs(
                            InverterConfig.Resources.FirmwareUpdateWindow.ErrorGettingProtocolData,
                            AssemblyInformation.ProductName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error));
                    }
                }
            }));
        }

        /// <summary>
        /// Closing is never cancelled here.
        /// </summary>
        private void WindowBase_Closing(object sender, CancelEventArgs e)
        {
            FirmwareUpdateWindowViewModel vm = DataContext as FirmwareUpdateWindowViewModel;
            if (vm != null && vm.ReconnectRequired)
            {
                vm.DoReconnect();
            }
        }
    }
}
