/*
 * Code-behind for the main window: it makes a MainViewModel its data context and turns that
 * model's events into modal child windows for language settings, scanning, adding an inverter and
 * the activated-inverter list. For each scan it hooks a new scan view model's ScanManager events
 * to the main model and unhooks them when the scan completes. Message-box and language-change
 * requests may arrive off the UI thread and are moved onto the dispatcher. Size, position and
 * maximized state are read from application settings at startup and written back when closing is
 * allowed.
 */
using log4net;
using System.Reflection;
using MultiMelriTro.ViewModels;
using MultiMelriTro.Helpers;
using MultiMelriTro.Connect;
using System;
using MultiMelriTro.EventArguments;
using MultiMelriTro.Resources;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using System.Windows.Markup;
using System.IO;
using System.Threading;
using MultiMelriTro.Properties;


namespace MultiMelriTro.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MainViewModel viewModel;
        /// <summary>
        /// Holds the latest scan or add-inverter view model so that a cancel or a window close can
        /// reach its ScanManager.
        /// </summary>
        private ScanViewModelBase scanViewModel;

        protected readonly string FullProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ALTEVEL.Data.AssemblyInformation.CompanyName, ALTEVEL.Data.AssemblyInformation.ProductName);
        /// <summary>
        /// InitializeWindowSize runs before the window is shown, so the saved size and position
        /// apply at first display. ImportViewModel's message requests go to the same handler as the
        /// main model's.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            viewModel = new MainViewModel();
            DataContext = viewModel;
            InitializeBaseViewModel(viewModel);
            InitializeWindowSize();

            viewModel.OpenLanguageSelectionWindow += LanguageSelectionWindow;
            viewModel.OpenScanInverterWindow      += InverterScanWindowOpen;
            viewModel.OpenAddInverterWindow       += AddInverterWindowOpen;
            viewModel.CancelEvent                 += CancelScanProcess;
            viewModel.OpenActivatedInvertersWindow += OpenActivatedInvertersWindow;

            viewModel.ImportViewModel.RequestMessageBox += OnRequestMessageBox;
        }

        private void InitializeBaseViewModel(ViewModelBase viewModel)
        {
            viewModel.CloseWindow      += OnCloseWindow;
            viewModel.RequestMessageBox += OnRequestMessageBox;
        }

        private void OnCloseWindow(object sender, EventArgs e)
        {
            // Queues a work item that posts Close to the dispatcher, so the window closes later on
            // the UI thread, not inside the event that asked for it.
            ThreadPool.QueueUserWorkItem(c => Dispatcher.BeginInvoke(new Action(Close)));
        }
        private void LanguageSelectionWindow(object sender, EventArgs e)
        {
            var languageSettingsWindow = new LanguageSettings(OnLanguageChanged);

            languageSettingsWindow.Owner = this;
            languageSettingsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // ShowDialog cannot be called on a window that has already closed, so the dialog is
            // shown only while it is still among the application's windows.
            if (!IsWindowAlreadyClosed(languageSettingsWindow))
            {
                languageSettingsWindow.ShowDialog();
            }
        }

        private void InverterScanWindowOpen(object sender, EventArgs e)
        {
            // The window is built with one InverterScanViewModel and then given a second, created
            // with a ScanManager, as DataContext; that second one is kept in scanViewModel and
            // receives the scan handlers.
            var scanWindow = new InverterScanWindow(new InverterScanViewModel());

            scanViewModel = new InverterScanViewModel(new ScanManager());
            viewModel.IsScanFromAddInverter = false;

            scanWindow.DataContext = scanViewModel;
            RegisterDefaultScanHandlers();

            scanWindow.Owner = this;
            scanWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (!IsWindowAlreadyClosed(scanWindow))
            {
                scanWindow.ShowDialog();
            }
        }

        private void CancelScanProcess(object sender, EventArgs e)
        {
            if (scanViewModel != null)
            {
                scanViewModel.ScanManager.CancelSource.Cancel();
            }
        }

        private void AddInverterWindowOpen(object sender, EventArgs e)
        {
            var addInverterWindow = new AddInverterWindow();
            var scanManager = new ScanManager();

            scanViewModel = new AddInverterViewModel(scanManager);
            viewModel.IsScanFromAddInverter = true;

            addInverterWindow.DataContext = scanViewModel;
            RegisterDefaultScanHandlers();
            // Only the add-inverter path listens for failed addresses; FinishScanInverters removes
            // this handler too.
            scanViewModel.ScanManager.IpScannedFailed += viewModel.IpScannedFailed;

            addInverterWindow.Owner = this;
            addInverterWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (!IsWindowAlreadyClosed(addInverterWindow))
            {
                addInverterWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Undoes RegisterDefaultScanHandlers plus the failed-address handler, including its own
        /// ScanCompleted subscription, so the main model hears from a ScanManager only during that
        /// scan. It works on whatever scanViewModel holds when it runs.
        /// </summary>
        public void FinishScanInverters(object sender, EventArgs args)
        {
            scanViewModel.ScanManager.IpScanned -= viewModel.AddInverterWithSuccess;
            scanViewModel.ScanManager.ScanCompleted -= viewModel.FinishScanInverters;
            scanViewModel.ScanManager.ScanStarted -= viewModel.StartScan;
            scanViewModel.ScanManager.ScanCompleted -= FinishScanInverters;
            scanViewModel.ScanManager.IpScannedFailed -= viewModel.IpScannedFailed;
        }

        private bool IsWindowAlreadyClosed(Window window)
        {
            return !Application.Current.Windows.OfType<Window>().Contains(window);
        }

        private void RegisterDefaultScanHandlers()
        {
            scanViewModel.ScanManager.IpScanned         += viewModel.AddInverterWithSuccess;
            scanViewModel.ScanManager.ScanCompleted     += viewModel.FinishScanInverters;
            // Added after the main model's ScanCompleted handler; it removes all of these
            // subscriptions when the scan completes.
            scanViewModel.ScanManager.ScanCompleted     += FinishScanInverters;
            scanViewModel.ScanManager.ScanStarted       += viewModel.StartScan;
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            Log.Info("OnLanguageChanged entered");

            // Off the UI thread the call re-posts itself at Normal priority and returns; the
            // posted call takes the else branch and refreshes, so the entry message is logged
            // twice in that case.
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => OnLanguageChanged(sender, e)));
            }
            else
            {
                viewModel.RefreshLanguage();

                Log.Info("OnLanguageChanged exited");
            }
        }

        /// <summary>
        /// Minimum size is fixed at 770 by 600. A saved maximized state wins; otherwise a saved
        /// left or top of exactly 0 centers the window, which includes positions that SavePosition
        /// clamped from negative to 0.
        /// </summary>
        private void InitializeWindowSize()
        {
            Width  = Settings.Default.MainWindowWidth;
            Height = Settings.Default.MainWindowHeight;
            MinWidth = 770;
            MinHeight = 600;

            if (Settings.Default.MainWindowMaximized)
            {
                WindowState = WindowState.Maximized;
            }
            else if (Settings.Default.MainWindowLeftPosition.Equals(0) || Settings.Default.MainWindowTopPosition.Equals(0))
            {
                MainWindowName.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = Settings.Default.MainWindowLeftPosition;
                Top  = Settings.Default.MainWindowTopPosition;
            }
        }
        /// <summary>
        /// Maximized saves only the flag, leaving the last normal size and position in the
        /// settings. Minimized and normal save size and position, storing negative coordinates as
        /// 0: Left -20 and Top 150 are saved as 0 and 150, so the next start centers the window. A
        /// failed save is logged, not thrown.
        /// </summary>
        private void SavePosition()
        {
            switch (WindowState)
            {
                case WindowState.Maximized:
                    Settings.Default.MainWindowMaximized = true;
                    break;
                case WindowState.Minimized:
                    Settings.Default.MainWindowMaximized = false;
                    Settings.Default.MainWindowWidth = ActualWidth;
                    Settings.Default.MainWindowHeight = ActualHeight;
                    if(Left < 0)
                    {
                        Settings.Default.MainWindowLeftPosition = 0;
                    }
                    else
                    {
                        Settings.Default.MainWindowLeftPosition = Left;
                    }
                    if(Top < 0)
                    {
                        Settings.Default.MainWindowTopPosition = 0;
                    }
                    else
                    {
                        Settings.Default.MainWindowTopPosition = Top;
                    }
                    break;
                case WindowState.Normal:
                    Settings.Default.MainWindowMaximized = false;
                    if (Left < 0)
                    {
                        Settings.Default.MainWindowLeftPosition = 0;
                    }
                    else
                    {
                        Settings.Default.MainWindowLeftPosition = Left;
                    }
                    if (Top < 0)
                    {
                        Settings.Default.MainWindowTopPosition = 0;
                    }
                    else
                    {
                        Settings.Default.MainWindowTopPosition = Top;
                    }
                    Settings.Default.MainWindowWidth = ActualWidth;
                    Settings.Default.MainWindowHeight = ActualHeight;
                    break;
            }
            try
            {
                Settings.Default.Save();
            }
            catch(Exception e)
            {
                Log.Error("Unable to save configuration", e);
            }
        }
        
        private void OpenActivatedInvertersWindow(object sender, EventArgs e)
        {
            var activatedInvertersWindow = new ActivatedInvertersWindow();

            activatedInvertersWindow.Owner = this;
            activatedInvertersWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (!IsWindowAlreadyClosed(activatedInvertersWindow))
            {
                activatedInvertersWindow.ShowDialog();
            }
        }

        /// <summary>
        /// On the UI thread the box is shown and the chosen button stored in args.Result. From
        /// another thread the call is posted to the dispatcher and returns at once with whatever
        /// args.Result holds then; the posted call stores the answer later.
        /// </summary>
        protected MessageBoxResult OnRequestMessageBox(object sender, RequestMessageBoxEventArgs args)
        {
            if (!Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
            {
                Dispatcher.BeginInvoke(new Action(() => OnRequestMessageBox(sender, args)));

                return args.Result;
            }
            else
            {
                args.Result = MessageBox.Show(this, args.Message, args.Caption, args.Buttons, args.Icon);
                return args.Result;
            }
        }
        /// <summary>
        /// Closing goes ahead only when neither a save nor an import is running; a running scan is
        /// cancelled, then the position saved. Otherwise closing is cancelled, with a message only
        /// for the saving case.
        /// </summary>
        public void SaveMainWindowPosition(object sender, CancelEventArgs e)
        {
            if (viewModel != null)
            {

                if (!viewModel.IsSaving && !viewModel.ImportViewModel.IsImportInProgress)
                {
                    if (viewModel.IsScanning)
                    { 
                        if(scanViewModel != null)
                        {
                            scanViewModel.ScanManager.CancelSource.Cancel();
                        }
                    }
                    SavePosition();
                }
                else
                {
                    e.Cancel = true;
                    if (viewModel.IsSaving)
                    {
                        OnRequestMessageBox(this, new RequestMessageBoxEventArgs(Messages.SaveInProgressMessage, ALTEVEL.Data.AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                    }
                }
            }
        }
    }
}
