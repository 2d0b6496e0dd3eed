using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Business;
using Microsoft.Win32;
using InverterConfig.Helpers;
using Business.Managers;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    public partial class ErrorEventWindow : WindowBase
    {
        private ErrorEventWindowViewModel vm;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public ErrorEventWindow(Connection connection):base(connection)
        {
            InitializeComponent();
            this.SourceInitialized += OnWindowSourceInitialized;

            // The view model's events are wired before it becomes the DataContext, so nothing it
            // raises during binding goes unhandled.
            vm = new ErrorEventWindowViewModel(connection);
            vm.CenterOnSizeChanged = true;
            vm.LaunchXmlFileChooser += OnXmlFileChooserRequested;
            vm.RequestMessageBox += OnRequestMessageBox;
            this.Loaded += OnWindowLoaded;
            vm.CloseWindow += OnCloseWindowRequested;

            this.DataContext = vm; // Link viewmodel and view
        }

        /// <summary>
        /// Handles the OnXmlFileChooserRequested event of the ErrorEventWindowViewModel. This method invokes a
        /// 'SaveFileDialog' and sets the result to the corresponding property in the viewmodel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnXmlFileChooserRequested(object sender, EventArgs e)
        {
            // Create dialog box object with default property values
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.ValidateNames = true;
            // The timestamp in the default name keeps repeated exports from suggesting the same
            // file, e.g. ErrorMemory-2024-01-31_14-05-09.xml.
            dlg.FileName = StringManager.SafeFormat("ErrorMemory-{0:yyyy-MM-dd_HH-mm-ss}.xml", DateTime.Now);

            dlg.InitialDirectory = PathsManager.GetErrorEventFileDirectory();
            dlg.AddExtension = true;
            // Each filter is "label |pattern", so the pairs join into
            // "label|*.xml|label|*.txt|label|*.*", which is the pipe-separated form SaveFileDialog
            // expects.
            dlg.Filter = string.Format("{0} {1}|{2} {3}|{4} {5}", InverterConfig.Resources.Default.XmlFiles, "|*.xml", InverterConfig.Resources.Default.TextDocuments, "|*.txt", InverterConfig.Resources.Default.AllFiles, "|*.*");
            dlg.FilterIndex = 0;

            //Show Save file dialog box
            bool? result = dlg.ShowDialog(this);

            // Continue...
            if (result == true)
            {
                // Set directory of lastly saved error event file
                PathsManager.SetErrorEventFielDirectory(System.IO.Directory.GetParent(dlg.FileName).FullName); // Save directory of file
                // The export only starts once the user has confirmed a path; cancelling the dialog
                // leaves ExportFileName untouched and exports nothing.
                ErrorEventWindowViewModel model = this.DataContext as ErrorEventWindowViewModel;
                model.ExportFileName = dlg.FileName;
                model.ExportXmlCommand.Execute(null);
            }
        }

        /// <summary>
        /// Handles the Loaded event of the Window. This method triggers the command to start the read out of error
        /// events from the inverter.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Reading starts as soon as the window is loaded, so the grid fills without any user
            // action.
            vm.GetErrorEventsFromInverterCommand.Execute(null);

            // Initial set of visibility of 'Auto confirm' check box
            vm.IsAutoConfirmVisible = CommandLineHelper.MasterMode;
        }

        /// <summary>
        /// Handles the OnCloseWindowRequested event of the ViewModel. This method closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseWindowRequested(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the SourceInitialized event of the Window. This method disables the maximize button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowSourceInitialized(object sender, EventArgs e)
        {
            this.DisableMaximizeButton(); // Disables the maximize button of the window
        }

        private void grid_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Rows are compared by their raw Timestamp rather than the displayed text, so the
            // order is chronological and not alphabetical. The cast assumes ItemsSource is an
            // ObservableCollection of ErrorEventViewModel and that every Timestamp has a value.
            DateTime timestampA = (DateTime)((System.Collections.ObjectModel.ObservableCollection<ErrorEventViewModel>)grid.ItemsSource)[e.ListSourceRowIndex1].Timestamp;
            DateTime timestampB = (DateTime)((System.Collections.ObjectModel.ObservableCollection<ErrorEventViewModel>)grid.ItemsSource)[e.ListSourceRowIndex2].Timestamp;


            Comparer<DateTime> comparer = Comparer<DateTime>.Default;
            e.Result = comparer.Compare(timestampA, timestampB); 

            // Setting Handled makes the grid use this result instead of its own comparison.
            e.Handled = true;
        }
    }
}
