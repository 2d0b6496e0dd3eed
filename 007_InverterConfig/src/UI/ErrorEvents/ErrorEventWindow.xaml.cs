/*
 * Window for the error memory: it starts the fetch when loaded, answers the view model's export
 * request with a save dialog, and sorts the grid by real timestamps. The view model raises
 * "LaunchXmlFileChooser" as a messenger notification. This window handles it, stores the chosen
 * path in ExportFileName and only then runs ExportXmlCommand, so the export writes to the path
 * just chosen. The maximize button is disabled once the window source is initialized.
 */
using System;
using System.Windows;
using Business.Extensions;
using DevExpress.Xpf.Grid;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using Microsoft.Win32;
using System.Collections.Generic;

namespace InverterConfig.UI.ErrorEvents
{
    /// <summary>
    /// Interaction logic for ErrorEventWindow.xaml
    /// </summary>
    public partial class ErrorEventWindow : WindowBase
    {
        public ErrorEventWindow()
        {
            InitializeComponent();

            SourceInitialized += OnWindowSourceInitialized;
            this.Loaded += OnWindowLoaded;
        }

        protected override void RegisterNotificationHandlers()
        {
            base.RegisterNotificationHandlers();

            // Registers for NotificationMessage<object[]> on the default messenger. The unregister
            // override below removes the same type and handler.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]>>(this,
            NotificationMessageHandler);
        }
        
        protected override void UnregisterNotificationHandlers()
        {
            base.UnregisterNotificationHandlers();

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]>>(this,
            NotificationMessageHandler);
        }

        private void NotificationMessageHandler(GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]> message)
        {
            switch (message.Notification)
            {
                // Any other notification text is ignored.
                case "LaunchXmlFileChooser":
                    {
                        XmlFileChooserRequested();  
                        break;
                    }
            }
        }

        private void XmlFileChooserRequested()
        {
            // Let user select file target
            var selectionDialog = new SaveFileDialog();
            selectionDialog.ValidateNames = true;
            selectionDialog.FileName = StringExtensions.SafeFormat("ErrorMemory-{0:yyyy-MM-dd_HH-mm-ss}.xml", DateTime.Now);
            selectionDialog.InitialDirectory = PathsManager.GetErrorEventFileDirectory();
            selectionDialog.AddExtension = true;
            // Builds three description and pattern pairs, for example "XmlFiles
            // |*.xml|TextDocuments |*.txt|AllFiles |*.*", with the descriptions taken from
            // resource texts.
            selectionDialog.Filter = string.Format("{0} {1}|{2} {3}|{4} {5}",
                                                    Default.XmlFiles, "|*.xml",
                                                    Default.TextDocuments, "|*.txt",
                                                    Default.AllFiles, "|*.*");
            selectionDialog.FilterIndex = 0;
            
            var result = selectionDialog.ShowDialog(this);
            if (result.GetValueOrDefault() && result.HasValue)
            {
                // Remembers the folder of the chosen file, so the next dialog starts there through
                // InitialDirectory.
                PathsManager.SetErrorEventFielDirectory(System.IO.Directory.GetParent(selectionDialog.FileName).FullName);

                var viewModel = DataContext as ErrorEventWindowViewModel;
                // ExportFileName must be set before ExportXmlCommand runs, because the export
                // writes to that path.
                viewModel.ExportFileName = selectionDialog.FileName;
                viewModel.ExportXmlCommand.Execute(null);
            }
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ErrorEventWindowViewModel;
            // The fetch starts on load, so DataContext must already be an
            // ErrorEventWindowViewModel by then.
            viewModel.GetErrorEventsFromInverterCommand.Execute(null);
        }

        private void OnWindowSourceInitialized(object sender, EventArgs e)
        {
            this.DisableMaximizeButton();
        }

        /// <summary>
        /// Compares rows by the Timestamp of the underlying items, found by their source row
        /// indices, rather than by displayed text. Setting Handled makes the grid use this result.
        /// </summary>
        private void grid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            var first = ((DevExpress.Xpf.Grid.DataControlBase)grid).ItemsSource
                as System.Collections.ObjectModel.ObservableCollection<ErrorEventViewModel>;
            DateTime d1 = first[e.ListSourceRowIndex1].Timestamp;
            DateTime d2 = first[e.ListSourceRowIndex2].Timestamp;
            e.Result = Comparer<DateTime>.Default.Compare(d1, d2);
            e.Handled = true;
        }
    }
}
