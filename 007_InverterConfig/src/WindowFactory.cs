/*
 * Builds each application window on demand, pairing a new view with a new view model as its
 * DataContext. The Connection, PasswordService, RebootService and ApplicationUpdater properties
 * are read at each call and handed to the view models that need them. They must therefore be
 * assigned before the matching Create method runs. Every call returns a fresh window and nothing
 * is cached. Some view models are initialized or read parameters before they are attached, and
 * three chart windows get their view models from one shared chart view model factory.
 */
using Business;
using Business.Passwords;
using Business.Reboot;
using InverterConfig.UI;
using InverterConfig.UI.About;
using InverterConfig.UI.AnalogInputs;
using InverterConfig.UI.Chart;
using InverterConfig.UI.Connect;
using InverterConfig.UI.CountryCode;
using InverterConfig.UI.DataLogger;
using InverterConfig.UI.EthernetConfig;
using InverterConfig.UI.ErrorEvents;
using InverterConfig.UI.FirmwareUpdate;
using InverterConfig.UI.Language;
using InverterConfig.UI.MainWindow;
using InverterConfig.UI.Passwords;
using InverterConfig.UI.Portal;
using InverterConfig.UI.ReactivePower;
using InverterConfig.UI.ReactivePower.OperatingModes;
using InverterConfig.UI.Reboot;
using InverterConfig.UI.RS485;
using InverterConfig.UI.SystemOfUnits;
using InverterConfig.UI.UpdateSettings;
using Business.DeviceCapabilities;

namespace InverterConfig {
    public class WindowFactory {
        /// <summary>
        /// One instance is kept for the factory's lifetime and shared by all three chart window
        /// methods below.
        /// </summary>
        private ChartWindowViewModelFactory chartWindowViewModelFactory = new ChartWindowViewModelFactory();

        public WindowFactory()
        {}
        #region Properties
        /// <summary>
        /// Each view model receives the current reference at creation. Reassigning a service
        /// property later does not change what windows created earlier already hold.
        /// </summary>
        public Connection Connection { get; set; }
        public PasswordService PasswordService { get; set; }
        public RebootService RebootService { get; set; }
        
        #endregion Properties
        /// <summary>
        /// The only view model here that receives ApplicationUpdater, which is declared further
        /// down. It gets whatever value is set at this call, or null if none has been assigned.
        /// </summary>
        public MainWindow CreateMainWindow() {
            var window = new MainWindow {
                DataContext = new MainWindowViewModel(Connection, PasswordService, RebootService, ApplicationUpdater)
            };
            return window;
        }
        
        ///<summary>
        /// Create the eth config
        ///</summary> 
        public WindowBase CreateEthernetConfigWindow() {
            var window = new EthernetConfigurationWindow();
            // This window receives all three shared services.
            window.DataContext = new EthernetConfigurationViewModel(Connection, PasswordService, RebootService);
            return window;
        }

        ///<summary>
        /// Creates the Inverter's system of units
        ///</summary> 
        public WindowBase CreateSystemOfUnitsWindow() {
            var window = new SystemOfUnitsWindow();
            var viewModel = new SystemOfUnitsViewModel();
            // Initialize runs before the view model becomes the DataContext, so the window's
            // bindings first attach to an initialized view model.
            viewModel.Initialize();
            window.DataContext = viewModel;
            return window;
        }

        ///<summary>
        /// Creates the Inverter Update Settings
        ///</summary> 
        public WindowBase CreateUpdateSettingsWindow() {
            var window = new UpdateSettingsWindow();
            var viewModel = new UpdateSettingsWindowViewModel();
            // Initialized before binding for the same reason as the system of units window.
            viewModel.Initialize();
            window.DataContext = viewModel;
            return window;
        }

        ///<summary>
        /// Creates the Data Logger Settings
        ///</summary> 
         public WindowBase CreateDataLoggerSettingsWindow() {
            var window = new DataLoggerSettingsWindow();
            // The data logger and analog input windows get the connection and password service,
            // but not the reboot service.
            var viewModel = new DataLoggerSettingsViewModel(Connection, PasswordService);
            window.DataContext = viewModel;
            return window;
        }


        ///<summary> 
        /// Creates the Analog Inputs Window
        ///</summary> 
        public WindowBase CreateAnalogInputsWindow() {            
            var window = new AnalogInputsWindow();
            var viewModel = new AnalogInputsWindowViewModel(Connection, PasswordService);
            window.DataContext = viewModel;
            return window;
        }
        
        ///<summary>
        /// Creates the ErrorEvents Window
        ///</summary> 
        public WindowBase CreateErrorEventWindow() {
            var window = new ErrorEventWindow();
            var viewModel = new ErrorEventWindowViewModel(Connection);
            // Set before the DataContext is assigned, so the flag is already in place when the
            // window binds to the view model.
            viewModel.CenterOnSizeChanged = true;
            window.DataContext = viewModel;
            return window;
        }

        /// <summary>
        /// Creates the parameter export window; it builds its own view model on the connection.
        /// </summary>
        public WindowBase CreateParameterExportWindow() {
            // No DataContext is set here; the services go straight to the window's constructor.
            return new Views.ParameterExportWindow(Connection, PasswordService);
        }

        /// <summary>
        /// Creates the participant scan window; it builds its own view model on the connection.
        /// </summary>
        public WindowBase CreateParticipantScanWindow() {
            return new Views.ParticipantScanWindow(Connection, PasswordService);
        }

        /// <summary>
        /// Creates the participant overview window; it builds its own view model on the connection.
        /// </summary>
        public WindowBase CreateParticipantOverviewWindow() {
            return new Views.ParticipantOverviewWindow(Connection, PasswordService);
        }

        public WindowBase CreatePasswordWindow() {
            // Only the password service is passed to this view model.
            var window = new PasswordWindow {
                DataContext = new PasswordWindowViewModel(PasswordService)
            };
            return window;
        }

        //
        //<summary>
        // Create Language Pack Window
        //</summary>
        //
       
        public WindowBase CreateLanguageWindow()
        {
            WindowBase window = new LanguageWindow();
            // The language view model takes none of the shared services.
            var viewModel = new LanguageWindowViewModel();
            window.DataContext = viewModel;
            return window;
        }

        public WindowBase CreatePortalWindow(DeviceCapabilities dc)
        {
            WindowBase window = new PortalWindow();
            // The device capabilities come from the caller rather than from the factory's
            // properties.
            PortalViewModel pvm = new PortalViewModel(Connection, PasswordService, dc);
            // A separate view model for sending the configuration is attached to the portal view
            // model, built on the same connection and password service.
            pvm.SendConfigurationVM = new SendConfigurationViewModel(Connection, PasswordService);
            window.DataContext = pvm;
            return window;
        }

        public WindowBase CreateRebootWindow()
        {
            WindowBase window = new RebootWindow();
            window.DataContext = new RebootWindowViewModel(Connection, PasswordService, RebootService);
            return window;
        }

        public WindowBase CreateCountryCodeWindow()
        {
            WindowBase window = new CountryCodeWindow();
            window.DataContext = new CountryCodeWindowViewModel(Connection, PasswordService, RebootService);
            return window;
        }

        public WindowBase CreateRS485Window()
        {
            WindowBase window = new RS485SettingsWindow();
            window.DataContext = new RS485SettingsViewModel(Connection, PasswordService, RebootService);
            return window;
        }


         public WindowBase CreateConnectWindow() {
            // Only the connection is read here, so this window does not depend on the password or
            // reboot service being assigned.
            var window = new ConnectWindow {
                DataContext = new ConnectWindowViewModel(Connection)
            };
            return window;
        }
        

        public WindowBase CreateAboutWindow() {
            WindowBase window = new AboutWindow();
            var viewModel = new AboutViewModel();
            // ReadParameters is called before the view model is attached as the DataContext.
            viewModel.ReadParameters();
            window.DataContext = viewModel;
            return window;
        }

        public WindowBase CreateHysteresisGraphWindow(HysteresisChartArguments hca) 
        {
            WindowBase window = new HysteresisChartWindow();
            // The hysteresis chart has its own window type and builds its view model directly from
            // the arguments, not through the shared chart factory.
            HysteresisChartWindowViewModel viewModel = new HysteresisChartWindowViewModel(hca);
            window.DataContext = viewModel;
            return window;
        }

        public WindowBase CreateCosPhiOverPGraphWindow(CosPhiOverPChartArguments ca)
        {
            // All three chart methods create the same ChartWindow type; only the view model built
            // from the argument differs.
            WindowBase window = new ChartWindow();

            window.DataContext = chartWindowViewModelFactory.CreateChartWindowViewModel(ca);

            return window;
        }

        public WindowBase CreateCosPhiOverVoltageGraphWindow(CosPhiOverVoltageChartArguments ca)
        {
            WindowBase window = new ChartWindow();
            window.DataContext = chartWindowViewModelFactory.CreateChartWindowViewModel(ca);
            return window;
        }

        public WindowBase CreateQOverGridVoltageGraphWindow(QOverGridVoltageChartArguments ca)
        {
            WindowBase window = new ChartWindow();
            window.DataContext = chartWindowViewModelFactory.CreateChartWindowViewModel(ca);
            return window;
        }


        /// <summary>
        /// Read only by CreateMainWindow.
        /// </summary>
        public ApplicationUpdater ApplicationUpdater { get; set; }


        public WindowBase CreateFirmwareUpdateWindow(UpdateWindowDetails updateDetails) {

            var window = new FirmwareUpdateWindow();
            var viewModel = new FirmwareUpdateWindowViewModel(updateDetails);
            // The connection is assigned through a property after construction, not through the
            // constructor. It takes the factory's Connection as it stands at this call.
            viewModel.Connection = Connection;

            window.DataContext = viewModel;
          
            return window;
        }
    }
}
