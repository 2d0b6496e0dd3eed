/*
 * Code-behind for a parameter export window built from a connection and a password service. It
 * answers the view model's "RequestBrowseDialog" notification with a folder picker that writes
 * back FileLocation. Closing is cancelled while an export is in progress. If the inverter is still
 * connected, a warning is shown; otherwise the busy and in-progress flags are cleared so that the
 * next close attempt goes through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using InverterConfig.Helpers;
using System.ComponentModel;
using InverterConfig.Resources;
using InverterConfig.ViewModels;
using Business;
using Business.Passwords;
using InverterConfig.UI;
using InverterConfig.EventArguments;

namespace InverterConfig.Views
{
    public partial class ParameterExportWindow : WindowBase
    {
        private ParameterExportViewModel viewModel;

        
        public ParameterExportWindow(Connection connection, PasswordService passwordService)
        {
            InitializeComponent();

            viewModel = new ParameterExportViewModel(connection, passwordService);

            this.DataContext = viewModel;
            
            // Hiding the buttons waits for SourceInitialized, the point at which the window's
            // native handle exists.
            this.SourceInitialized += OnRebootWindowSourceInitialized;
        }

        private void OnRebootWindowSourceInitialized(object sender, EventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }
        
        /// <summary>
        /// The view model asks for the folder dialog with the "RequestBrowseDialog" notification.
        /// </summary>
        protected override void NotificationMessageHandler(GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]> message)
        {
            // The base handler runs first, so notifications it handles still work.
            base.NotificationMessageHandler(message);
            if (message.Notification == "RequestBrowseDialog")
                OnBrowseFileDialogEventHandler(this, EventArgs.Empty);
        }

        private void OnBrowseFileDialogEventHandler(object sender, EventArgs e)
        {
            var path = new System.Windows.Forms.FolderBrowserDialog();

            // The dialog opens at the current location; on cancel, FileLocation is left unchanged.
            path.SelectedPath = viewModel.FileLocation;

            if (path.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                viewModel.FileLocation = path.SelectedPath;
        }

        private void ParameterExportWindowClosing(object sender, CancelEventArgs e)
        {
            if (viewModel.IsExportInProgress)
            {
                if (viewModel.Connection.IsApplicationConnectedToInverter)
                {
                    ShowMessageBox(this, new RequestMessageBoxEventArgs(InverterConfig.Resources.ParameterExportWindow.ExportNotFinishedMessage, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning));

                    // prevent from closing the window
                    e.Cancel = true;
                }
                else
                {
                    // With the connection gone the export cannot finish, so the flags are cleared;
                    // this close is still cancelled, but the check at the top fails on the next
                    // attempt and the window then closes.
                    viewModel.Busy = false;
                    viewModel.IsExportInProgress = false;
                    // prevent from closing the window
                    e.Cancel = true;
                }
            }
        }
    }
}
