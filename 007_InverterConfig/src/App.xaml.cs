namespace InverterConfig
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;

    using InverterConfig.Helpers;
    using InverterConfig.Logging;

    public partial class App : Application
    {
        private static readonly log4net.ILog Log =
           log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Held for the program's lifetime: the Messenger keeps its notification handler only weakly.
        /// </summary>
        private WindowLauncher windowLauncher;

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        /// <remarks>
        ///  Main startup path
        ///  The StartupUri tag is not used:
        ///  window to be shown after startup is triggered from within code
        ///  This is done in order to support dependency injection
        /// </remarks>
        public App()
        {
            // Logging is configured before anything else so the version line and any failure
            // during the rest of startup reach the relocated log file.
            this.AdditionalLogConfig();
            App.Log.FatalFormat("Application version: {0}", AssemblyInformation.ProductVersion);

            // Handlers are registered before language setup and window creation so exceptions
            // thrown there are logged and shown instead of ending the process silently.
            this.RegisterGlobalExceptionHandlers();

            LanguageManager.IdentifyFirstUseLanguage();

            // The culture must be fixed before this point; overriding FrameworkElement language
            // metadata makes bindings format numbers and dates with the current culture instead of
            // the default en-US.
            XmlLanguage xmlLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            // OverrideMetadata on a type may only be called once per process, so this constructor
            // must run only once.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                                                                typeof(FrameworkElement),
                                                                new FrameworkPropertyMetadata(xmlLanguage));

            // needed for keyboard navigation by means of TAB key in DataGrid and ComboBox
            // http://social.msdn.microsoft.com/forums/en-US/wpf/thread/3e6b7e30-e320-4ad8-ae18-8bb1cabdd108/
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(
                    typeof(System.Windows.Controls.Border),
                    new FrameworkPropertyMetadata(KeyboardNavigationMode.Local));
        }

        /// <summary>
        /// When application startup is used, override startup window creation from within code
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            base.OnStartup(e);

            // Render mode is process wide and must be set before the first window is created to
            // take effect.
            if (InverterConfig.Properties.Settings.Default.UseSoftwareRenderingMode)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }

            // The updater is built even when checks are disabled because the window factory hands
            // it to child windows.
            ApplicationUpdater applicationUpdater = new ApplicationUpdater(
                                                                            InverterConfig.Properties.Settings.Default.AppcastURL,
                                                                            InverterConfig.Properties.Settings.Default.UpdatePicturePath,
                                                                            InverterConfig.Properties.Settings.Default.UpdateIconPath);

            // This can fail in case the configuration file cannot be parsed
            if (applicationUpdater.Init())
            {
                // Checks run only after a successful Init, since ShowUpdateIfRequired uses
                // SparkleUpdater, which stays null when Init fails.
                if (!InverterConfig.Properties.Settings.Default.DisableUpdateCheck)
                {
                    applicationUpdater.ShowUpdateIfRequired();
                }
                else
                {
                    Log.Info("Automatic check for updates disabled");
                }
            }
            else
            {
                Log.Warn("Automatic check for updates failed");
            }

            // Command line parameters are parsed after the update check, so any update dialog is
            // shown before they take effect.
            var clp = new CommandLineHelper();
            clp.ParseCommandLineParameters();

            // A single connection instance is shared by the password service and every window the
            // factory creates.
            var connection = new Business.Connection();

            // Environmental context configuration
            var passwordService = new Business.Passwords.PasswordService { Connection = connection };
            var rebootService = new Business.Reboot.RebootService();

            // Create window factory, needed for dependency injection of child windows
            var windowFactory = new WindowFactory
            {
                Connection = connection,
                PasswordService = passwordService,
                RebootService = rebootService,
                ApplicationUpdater = applicationUpdater
            };

            // Create a window launcher, needed for dependency injection of child windows
            this.windowLauncher = new WindowLauncher { WindowFactory = windowFactory };

            // First create main window (which installs shutdown handling routines and other environment stuff)
            var mainWindow = windowFactory.CreateMainWindow();

            // Pass the root window reference to the window launcher (which is the MainWindow in this case)
            this.windowLauncher.RootWindow = mainWindow;

            // Establish the connection
            var viewModel = mainWindow.DataContext as InverterConfig.UI.MainWindow.MainWindowViewModel;

            // viewModel is null if the main window's DataContext is not a MainWindowViewModel,
            // which would throw here.
            viewModel.EstablishConnection();
        }

        private void AdditionalLogConfig()
        {
            LogExtensions logExtensions = new LogExtensions();

            // Check LOG file and delete if neccessary
            logExtensions.ConfigureLogFileLocation();

            // Deletes LOGFiles older than a given count of Days
            logExtensions.DeleteOldLogs(InverterConfig.Properties.Settings.Default.DaysToKeepLogs);
        }

        private void RegisterGlobalExceptionHandlers()
        {
            this.DispatcherUnhandledException += this.OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
        }

        private void OnDispatcherUnhandledException(
                                                    object sender,
                                                    System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Fatal("Dispatcher unhandled exception", e.Exception);
            // Marking the exception handled stops WPF from tearing the process down before the
            // message box is shown and Shutdown runs in order.
            e.Handled = true;
            MessageBox.Show(
                    InverterConfig.Resources.Default.UnhandledException,
                    AssemblyInformation.ProductName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);

            // Current can be null when the exception is raised while the application object is
            // shutting down.
            if (Current != null)
            {
                Current.Shutdown();
            }
        }

        // On CurrentDomain Unhandled Exception
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is cast to Exception; a non-Exception object thrown from other code
            // would make this cast throw.
            Log.Fatal("Unhandled exception in CurrentDomain", (Exception)e.ExceptionObject);
            MessageBox.Show(
                    InverterConfig.Resources.Default.UnhandledException,
                    AssemblyInformation.ProductName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
            // This can run on a non-UI thread, where the runtime terminates the process after the
            // handler returns whatever Shutdown does.
            Application.Current.Shutdown();
        }
    }
}
