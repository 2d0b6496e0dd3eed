/*
 * Hosts the self-test screen for one inverter connection, with a SelfTestViewModel as its
 * DataContext. The window handlers reach that view model by casting DataContext back to it. Saving
 * a report asks the user for a .txt path, remembers that file's folder through PathsManager, then
 * passes the path to the view model. Closing is blocked while a self-test runs on a connected
 * inverter. A close with no test running lets the view model clean up first.
 */
namespace InverterConfig.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using InverterConfig.EventArguments;
    using InverterConfig.Helpers;
    using InverterConfig.Resources;
    using InverterConfig.UI;
    using InverterConfig.ViewModels;
    using WPFCustomMessageBox;
    using Business.Managers;
    using DialogResult = System.Windows.Forms.DialogResult;

    /// <summary>
    /// Interaction logic for SelfTestWindow.xaml
    /// </summary>
    public partial class SelfTestWindow
    {
        public SelfTestWindow(Business.Connection connection)
        {
            InitializeComponent();
            // The handlers below cast DataContext to SelfTestViewModel and only log if that cast
            // yields null.
            DataContext = new SelfTestViewModel(connection);
        }

        private void OnCloseView(object sender, EventArgs e)
        {
            // Off the UI thread, Close is queued on the dispatcher; on the UI thread the window is
            // closed directly.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
                {
                    this.Close();
                });
            }
            else
            {
                this.Close();
            }
        }

        private void OnSelfTestWindowSourceInitialized(object sender, EventArgs e)
        {
            // Runs when the window's native source is initialized, so its title bar shows no
            // minimize or maximize buttons.
            this.HideMinimizeAndMaximizeButtons();
        }

        private void OnSaveReportFile(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".txt",
                Filter = string.Format("{0} {1}", Default.TextDocuments, "|*.txt"),
                FilterIndex = 0,
                CreatePrompt = true,
                FileName = string.Empty,
                InitialDirectory = PathsManager.GetSelfTestReportFileDirectory(),
                OverwritePrompt = true,
                Title = SelftestWindow.SaveReportFileTitle,
                ValidateNames = true
            };

            // A cancelled dialog leaves both the stored directory and the report untouched.
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Stores the chosen file's parent folder, so the next save dialog opens there
                // through InitialDirectory.
                PathsManager.SetSelfTestReportFileDirectory(System.IO.Directory.GetParent(saveFileDialog.FileName).FullName);
                var dc = DataContext as SelfTestViewModel;
                if (dc != null)
                {
                    dc.SaveReport(saveFileDialog.FileName);
                }
                else
                {
                    Log.Error("Selftest viewmodel is null");
                }
            }
        }

        private void ClosingHandler(object sender, CancelEventArgs e)
        {
            var dc = DataContext as SelfTestViewModel;

            if (dc != null)
            {
                // A running test on a disconnected inverter lets the window close with no cleanup
                // call. When no test is running, cleanup happens before the close.
                if (SelftestManager.IsSelftestRunning)
                {
                    if (dc.Connection.IsApplicationConnectedToInverter)
                    {
                        // Cancelling keeps the window open, and a warning then explains why it
                        // cannot close yet.
                        e.Cancel = true;
                        ShowMessageBox(this, new RequestMessageBoxEventArgs(CountryCodeWindow.SavingNotFinishedMesssage, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning));
                    }
                }
                else
                {
                    dc.CleanupSelftest();
                }
            }
            else
            {
                Log.Warn("No viewmodel to cleanup for Selftest window");
            }
        }
    }
}
