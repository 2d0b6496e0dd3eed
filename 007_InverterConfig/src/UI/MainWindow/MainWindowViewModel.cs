/*
 * Drives the main window of an inverter configuration tool. It connects to a device on a
 * BackgroundWorker, detects what the device supports and builds the monitoring tabs to match. It
 * then reads static details and tab parameters while feeding one shared progress model. Most menu
 * commands become named requests sent through requestService, and the view acts on them.
 * Connection state comes back through handlers installed on the Connection, the reboot service and
 * the password service, and through messenger notifications. InitConnectingWorker must run before
 * ConnectAndInitialize, and every reconnect, new connection or post-reboot action stops monitoring
 * and disconnects before starting again.
 */
using Business;
using Business.Constants;
using Business.CountryCode;
using Business.DeviceCapabilities;
using Business.Entities;
using Business.Enums;
using Business.Exceptions;
using Business.Extensions;
using Business.Managers;
using Business.ParameterAdapters;
using Business.Passwords;
using Business.Reboot;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.EventArguments;
using InverterConfig.ExceptionTranslation;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;
using InverterConfig.UI.ActualData;
using InverterConfig.UI.FirmwareUpdate;
using InverterConfig.UI.InverterDetails;
using InverterConfig.UI.MonitoringTabs;
using InverterConfig.UI.ReactivePower.OperatingModes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Shell;

namespace InverterConfig.UI.MainWindow
{
    /// <summary>
    /// Gets Connection, passwordService, ProgressViewModel, CancelCommand, the nominal values and
    /// CultureLanguage from SavingViewModel. The tabs it builds are SavingViewModel instances too,
    /// and they are cast to that type wherever parameters, nominal values or culture are pushed to
    /// them.
    /// </summary>
    public class MainWindowViewModel : SavingViewModel
    {
        #region private fields
        /// <summary>
        /// Created anew by InitConnectingWorker and null until then, so ConnectAndInitialize and
        /// ReadParametersProgress depend on that call having run first.
        /// </summary>
        private BackgroundWorker connectingWorker;
        /// <summary>
        /// Counts the parameters reported by the connection during the current connect.
        /// ConnectingWork resets it to zero, and ReadParametersProgress turns it into a percentage.
        /// </summary>
        private int readingProgress;
        /// <summary>
        /// Stays true until the first connect that finds a country code set; only that connect asks
        /// the view to move the selected tab.
        /// </summary>
        private bool isFirstLoad;
        private RebootService rebootService;
        private CountryService countryService;
        private ApplicationUpdater appUpdater;
        private ExceptionMngr exceptionMngr;
        /// <summary>
        /// Holds the result of the last capability detection. It is null before the first connect
        /// and is passed as is with the portal settings request.
        /// </summary>
        private DeviceCapabilities deviceCapabilities;
        /// <summary>
        /// Finds tabs in MonitoringTabs by view model type or by grid option. It is used to reach
        /// the reactive power tab and the shared power reduction tab.
        /// </summary>
        private TabAccessor tabAccessor;
        /// <summary>
        /// Not a tab. Its ReadParameters runs in the parameter pass, and its country and grid code
        /// adapters supply the firmware update details.
        /// </summary>
        private CountryViewModel countryViewModel;
        private ICommand closeCommand;
        private ICommand ipSettingsCommand;
        private ICommand analogueInputCommand;
        private ICommand openRebootWindowCommand;
        private ICommand openErrorEventWindowCommand;
        private ICommand portalSettingsCommand;
        private ICommand changeCountryCodeCommand;
        private ICommand firmwareUpdateCommand;
        private ICommand rs485SettingsCommand;
        private ICommand participantScanCommand;
        private ICommand participantOverviewCommand;
        private ICommand dataLoggerSettingsCommand;
        private ICommand preferencesCommand;
        private ICommand systemOfUnitsCommand;
        private ICommand updateSettingsCommand;
        private ICommand openPasswordWindowCommand;
        private ICommand helpAboutCommand;
        private ICommand helpShowHelpCommand;
        private ICommand checkForUpdatesCommand;
        private ICommand newConnectionCommand;
        private ICommand reconnectCommand;
        private ICommand setTimeCommand;
        private ICommand openParameterExportWindowCommand;
        private ICommand openParameterImportWindowCommand;
        private ObservableCollection<IMonitoringTab> monitoringTabs;
        private string portalName;
        private string title;
        private string connectedInformation;
        private XmlLanguage xmlLanguage;
        private bool isEnabled;
        private bool connected;
        private string connectedState;
        private bool isCountryCodeMenuVisible;
        private string connectionDetailsString;
        /// <summary>
        /// Set when a new connection or reconnect starts and cleared only when the worker completes
        /// without an unhandled error or cancellation; while it is set, DisconnectOnError from the
        /// connection is ignored.
        /// </summary>
        private bool newConnectionInProgress;
        /// <summary>
        /// Starts true and is overwritten by the detected SCBScan capability on each connect.
        /// </summary>
        private bool isPartcipantScanAvailable = true;
        #endregion

        /// <summary>
        /// Wires the reboot and password events first, then builds the helper services and child
        /// view models that share this Connection and ProgressViewModel. MonitoringTabs must exist
        /// before tabAccessor is created, because the accessor is given that collection. The
        /// language from settings is applied to both the XAML language and the culture, and
        /// messenger handlers are registered last.
        /// </summary>
        public MainWindowViewModel(Connection connection, PasswordService passwordService, RebootService rebootService, ApplicationUpdater appUpdater)
            : base(connection, passwordService)
        {
            this.rebootService = rebootService;
            this.rebootService.RebootRequested += WaitAndDoActionEvent;
            this.passwordService.PasswordLevelChanged += PasswordLevelChangedHandler;
            this.appUpdater = appUpdater;
            countryService = new CountryService(Connection, this.passwordService);
            PortalName = "SolarWatch Portal";
            requestService = new MessageRequestService();
            exceptionMngr = new ExceptionMngr();
            var parametersProvider = new ParametersProvider();
            // The provider is used only for this refresh and is not kept.
            parametersProvider.RefreshParametersFromCommonData();
            isFirstLoad = true;
            // Taskbar progress stays off until the first StartTask.
            this.ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.None;
            ActualInverterDataModel = new ActualInverterDataViewModel(Connection);
            countryViewModel = new CountryViewModel() { Connection = Connection };
            InverterDetailsVM = new InverterDetailsViewModel() { ProgressViewModel = this.ProgressViewModel };
            this.MonitoringTabs = new ObservableCollection<IMonitoringTab>();
            tabAccessor = new TabAccessor(this.MonitoringTabs);
            XmlLanguage = System.Windows.Markup.XmlLanguage.GetLanguage(Settings.Default.CurrentLanguage);
            CultureLanguage = System.Globalization.CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            Title = AssemblyInformation.ProductName;
            this.ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
            ConnectionDetailsString = string.Empty;
            readingProgress = 0;
            RegisterNotificationHandlers();
        }

        #region public properties

        /// <summary>
        /// Each command below is created on first access and cached in its field, so bindings
        /// always get the same instance. The relay only forwards to the matching handler and
        /// ignores its parameter.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return closeCommand ?? (closeCommand = new Helpers.RelayCommand(param => 
                {
                    CloseApplication();
                }));
            }
        }

        public ICommand IPSettingsCommand
        {
            get
            {
                return ipSettingsCommand ?? (ipSettingsCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenIPSettings();
                }));
            }
        }

        public ICommand AnalogueInputCommand
        {
            get
            {
                return analogueInputCommand ?? (analogueInputCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenAnalogueInputs();
                }));
            }
        }

        public ICommand OpenRebootWindowCommand
        {
            get
            {
                return openRebootWindowCommand ?? (openRebootWindowCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenRebootWindow();
                }));
            }
        }

        public ICommand OpenErrorEventWindowCommand
        {
            get
            {
                return openErrorEventWindowCommand ?? (openErrorEventWindowCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenErrorEventWindow();
                }));
            }
        }

        public ICommand PortalSettingsCommand
        {
            get
            {
                return portalSettingsCommand ?? (portalSettingsCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenPortalSettings();
                }));
            }
        }

        public ICommand ChangeCountryCodeCommand
        {
            get
            {
                return changeCountryCodeCommand ?? (changeCountryCodeCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenCountryCodeWindow();
                }));
            }
        }

        public ICommand FirmwareUpdateCommand
        {
            get
            {
                return firmwareUpdateCommand ?? (firmwareUpdateCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenFirmwareUpdateWindow();
                }));
            }
        }

        public ICommand RS485SettingsCommand
        {
            get
            {
                return rs485SettingsCommand ?? (rs485SettingsCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenRS485Settings();
                }));
            }
        }

        public ICommand ParticipantScanCommand
        {
            get
            {
                return participantScanCommand ?? (participantScanCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenParticipantScan();
                }));
            }
        }

        public ICommand ParticipantOverviewCommand
        {
            get
            {
                return participantOverviewCommand ?? (participantOverviewCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenParticipantOverview();
                }));
            }
        }

        public ICommand DataLoggerSettingsCommand
        {
            get
            {
                return dataLoggerSettingsCommand ?? (dataLoggerSettingsCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenDataLoggerSettings();
                }));
            }
        }

        public ICommand PreferencesCommand
        {
            get
            {
                return preferencesCommand ?? (preferencesCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenPreferencesSettings();
                }));
            }
        }
        
        public ICommand SystemOfUnitsCommand
        {
            get
            {
                return systemOfUnitsCommand ?? (systemOfUnitsCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenSystemOfUnits();
                }));
            }
        }

        public ICommand UpdateSettingsCommand
        {
            get
            {
                return updateSettingsCommand ?? (updateSettingsCommand = new Helpers.RelayCommand(param =>
                {
                    OpenUpdateSettingsWindow();
                }));
            }
        }

        public ICommand OpenPasswordWindowCommand
        {
            get
            {
                return openPasswordWindowCommand ?? (openPasswordWindowCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenPasswordWindow();
                }));
            }
        }

        public ICommand HelpAboutCommand
        {
            get
            {
                return helpAboutCommand ?? (helpAboutCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenHelpAbout();
                }));
            }
        }

        public ICommand HelpShowHelpCommand
        {
            get
            {
                return helpShowHelpCommand ?? (helpShowHelpCommand = new Helpers.RelayCommand(param =>
                {
                    OpenHelpPDF();
                }));
            }
        }

        public ICommand CheckForUpdatesCommand
        {
            get
            {
                return checkForUpdatesCommand ?? (checkForUpdatesCommand = new Helpers.RelayCommand(param =>
                {
                    OnCheckForUpdates();
                }));
            }
        }

        public ICommand NewConnectionCommand
        {
            get
            {
                return newConnectionCommand ?? (newConnectionCommand = new Helpers.RelayCommand(param =>
                {
                    OpenNewConnection();
                }));
            }
        }

        /// <summary>
        /// Reuses the current Connection and runs the connecting worker again. NewConnectionCommand
        /// instead hides this window and asks the view for a new connection.
        /// </summary>
        public ICommand ReconnectCommand
        {
            get
            {
                return reconnectCommand ?? (reconnectCommand = new Helpers.RelayCommand(param =>
                {
                    Reconnect();
                }));
            }
        }

        /// <summary>
        /// Unlike most menu commands, this one talks to the device directly instead of raising a
        /// view request.
        /// </summary>
        public ICommand SetTimeCommand
        {
            get
            {
                return setTimeCommand ?? (setTimeCommand = new Helpers.RelayCommand(param =>
                {
                    ExecuteSetTime();
                }));
            }
        }

        public ICommand OpenParameterExportWindowCommand
        {
            get
            {
                return openParameterExportWindowCommand ?? (openParameterExportWindowCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenParameterExportWindow();
                }));
            }
        }

        public ICommand OpenParameterImportWindowCommand
        {
            get
            {
                return openParameterImportWindowCommand ?? (openParameterImportWindowCommand = new Helpers.RelayCommand(param =>
                {
                    OnOpenParameterImportWindow();
                }));
            }
        }

        /// <summary>
        /// After InitConnectingWorker it holds the three always-visible tabs first, then the
        /// device-dependent tabs added by AddEnabledTabs. Every entry must also be a
        /// SavingViewModel, because the loops below cast to it.
        /// </summary>
        public ObservableCollection<IMonitoringTab> MonitoringTabs
        {
            get { return monitoringTabs; }
            set { monitoringTabs = value; RaisePropertyChanged("MonitoringTabs"); }
        }

        public ActualInverterDataViewModel ActualInverterDataModel { get; set; }

        public InverterDetailsViewModel InverterDetailsVM { get; set; }

        public string PortalName
        {
            get { return portalName; }
            set { portalName = value; RaisePropertyChanged("PortalName"); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        public string ConnectedInformation
        {
            get { return connectedInformation; }
            set { connectedInformation = value; RaisePropertyChanged("ConnectedInformation"); }
        }

        public XmlLanguage XmlLanguage
        {
            get { return xmlLanguage; }
            set { xmlLanguage = value; RaisePropertyChanged("XmlLanguage"); }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Set by the connect and disconnect handlers and by worker completion.
        /// DisconnectIfConnected and OpenNewConnection read it to decide whether there is anything
        /// to tear down.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set { connected = value; RaisePropertyChanged("Connected"); }
        }

        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged only when the text actually
        /// changes.
        /// </summary>
        public string ConnectedState
        {
            get { return connectedState; }
            set
            {
                if (connectedState != value)
                {
                    connectedState = value;
                    RaisePropertyChanged("ConnectedState");
                }
            }
        }

        public bool IsParticipantScanAvailable
        {
            get { return isPartcipantScanAvailable; }
            set { isPartcipantScanAvailable = value; RaisePropertyChanged("IsParticipantScanAvailable"); }
        }

        public bool IsCountryCodeMenuVisible
        {
            get { return isCountryCodeMenuVisible; }
            set { isCountryCodeMenuVisible = value; RaisePropertyChanged("IsCountryCodeMenuVisible"); }
        }

        public string ConnectionDetailsString
        {
            get { return connectionDetailsString; }
            set { connectionDetailsString = value; RaisePropertyChanged("ConnectionDetailsString"); }
        }

        public bool NewConnectionInProgress
        {
            get { return newConnectionInProgress; }
            set { newConnectionInProgress = value; RaisePropertyChanged("NewConnectionInProgress"); }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Reads nominal voltage and frequency and stops early if they are out of bounds. Otherwise
        /// it pushes them to the details view and every tab, then runs the read actions. Progress
        /// shares are 5 for the nominal values, 2 for the country check, 3 for the country view
        /// model and 90 split over the tabs by integer division. With three tabs each gets 30 and
        /// the total is 100; with seven tabs each gets 12 and the total is 94.
        /// </summary>
        private void ProgressReadParameters()
        {
            ReadNominalValues();
            if (!ValidateNominalValues())
            {
                return;
            }
            // The 5 is added to the fresh 0 that StartTask set in ReadParameters.
            this.ProgressViewModel.ProgressValue += 5;
            InverterDetailsVM.NominalVoltage = NominalVoltage;
            InverterDetailsVM.NominalFrequency = NominalFrequency;

            // Tabs need the nominal values before their own ReadParameters runs below.
            foreach (SavingViewModel tab in this.MonitoringTabs)
            {
                tab.NominalFrequency = NominalFrequency;
                tab.NominalVoltage = NominalVoltage;
            }


            var actionsList = new List<ActionWithDuration>
                                  {
                                      new ActionWithDuration()
                                          {
                                              Action = () => IsCountryCodeMenuVisible = countryService.CheckIfCountryChangeAlowed(), 
                                              DurationPercent = 2
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => countryViewModel.ReadParameters(), 
                                              DurationPercent = 3
                                          },
                                  };
            foreach (IMonitoringTab t in this.MonitoringTabs)
            {
                // The division is inside the loop, so it runs only when at least one tab exists.
                var tab = (SavingViewModel)t; // tabs has to be all saving view model
                actionsList.Add(new ActionWithDuration()
                {
                    Action = () => tab.ReadParameters(), DurationPercent = 90 / this.MonitoringTabs.Count
                });
            }
            // Actions run in order on the calling thread, and an exception stops the loop and
            // propagates to ReadParameters.
            foreach (ActionWithDuration action in actionsList)
            {
                action.Action();
                ProgressViewModel.ProgressValue += action.DurationPercent;
            }
        }

        /// <summary>
        /// Wraps the parameter pass in a progress task. Any exception marks the taskbar as errored,
        /// is logged and is rethrown as ParametersReadingException with the original inside, and
        /// FinishTask is skipped. When nominal values are rejected, the pass returns normally and
        /// FinishTask still runs.
        /// </summary>
        public void ReadParameters()
        {
            try
            {
                StartTask(InverterConfig.Resources.MainWindow.ReadingParametersValuesTask);
                ProgressReadParameters();
                FinishTask();                
            }
            catch (Exception exc)
            {
                ShowTaskBarError();
                log.Error("Error while reading parameters.", exc);
                throw new ParametersReadingException(exc);
            }
        }

        /// <summary>
        /// Applies the language stored in settings to this view model, the live data view model and
        /// every tab. It then rebuilds the texts that were assigned as plain strings, since those
        /// keep their old language until set again.
        /// </summary>
        public void RefreshLanguage()
        {
            XmlLanguage = System.Windows.Markup.XmlLanguage.GetLanguage(Settings.Default.CurrentLanguage);
            var culture = System.Globalization.CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            this.CultureLanguage = culture;
            ActualInverterDataModel.CultureLanguage = culture;
            foreach (SavingViewModel tab in this.MonitoringTabs)
            {
                tab.CultureLanguage = culture;
            }
            UpdateLocalizableText();
        }

        private void UpdateLocalizableText()
        {
            log.Info("UpdateLocalizableText entered");
            Title = AssemblyInformation.ProductName;
            this.ProgressViewModel.ProgressText = Default.DoneStatus;
            // The connected text embeds ConnectionDetailsString, so that string must already hold
            // the current details.
            ConnectedState = Connected ? StringExtensions.SafeFormat(InverterConfig.Resources.MainWindow.ConnectedStatus, ConnectionDetailsString) : InverterConfig.Resources.MainWindow.DisconnectedStatus;
            log.Info("UpdateLocalizableText exited");
        }

        /// <summary>
        /// Only the live data view model is refreshed here; the tabs are not touched.
        /// </summary>
        public override void RefreshSystemOfUnits()
        {
            
           ActualInverterDataModel.RefreshSystemOfUnits();
        }

        /// <summary>
        /// Marks the program disconnected before starting, so OpenNewConnection skips
        /// StopMonitoring and DisconnectIfConnected does nothing.
        /// </summary>
        public void EstablishConnection()
        {
            Connected = false;
            OpenNewConnection();
        }

        /// <summary>
        /// Needs the worker created by InitConnectingWorker. Calling this again while the worker is
        /// busy makes RunWorkerAsync throw InvalidOperationException.
        /// </summary>
        public void ConnectAndInitialize()
        {
            connectingWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Resets MonitoringTabs to the three always-visible tabs and creates a fresh
        /// BackgroundWorker with DoWork, progress and completion handlers. Business exceptions
        /// raised here are logged and shown. An update-incompatible device gets the compatibility
        /// message, and anything else gets a generic init error. If the failure comes from building
        /// the tabs, connectingWorker keeps its previous value, which may be null.
        /// </summary>
        public void InitConnectingWorker()
        {
            try
            {
                AddAlwaysVisibleTabs();
                connectingWorker = new BackgroundWorker();
                connectingWorker.DoWork += new DoWorkEventHandler(ConnectingDoWork);
                connectingWorker.WorkerReportsProgress = true;
                connectingWorker.ProgressChanged += new ProgressChangedEventHandler(ConnectingWorker_ProgressChanged);
                connectingWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ConnectingWorker_RunWorkerCompleted);
            }
            catch (BusinessExceptionBase e)
            {
                log.Error("Error while InitConnectiongWorker", e);
                var ce = e as CompatibilityException;
                if (ce != null && ce.Compatibility == DeviceCompatibility.Update_Incompatible)
                {
                    requestService.RequestCompatibilityMessageBox();
                }
                else
                {
                    requestService.ShowErrorMessage(new MessageBoxParameters()
                    {
                        Message = InverterConfig.Resources.Messages.ErrorInitConnectionMessageText,
                        Image = MessageBoxImage.Exclamation
                    });
                }
            }
        }

        /// <summary>
        /// Before disconnecting, it re-enables auto flush and clears the password on the device. A
        /// failure there is only logged, so the disconnect and the Connected reset still happen.
        /// </summary>
        public void DisconnectIfConnected()
        {
            if (this.Connected)
            {
                try
                {
                    this.Connection.EnableSRAutoFlush();
                    ClearPasswordOnDevice();
                }
                catch (Exception e)
                {
                    log.Warn("Failed to cleanup connection", e);
                }
                this.Connection.Disconnect();
                Connected = false;
            }
        }

        /// <summary>
        /// Stops the live data timer and, when a reactive power tab exists, the timers of its
        /// unsaved cos phi and Q operating modes. Missing tabs or modes are skipped, so this can
        /// run before any device tab was added.
        /// </summary>
        public void StopMonitoring()
        {
            // stop timer in update timers
            ActualInverterDataModel.StopUpdate();

            // stop timers in other data
            var reactivePowerTab = tabAccessor[typeof(ReactivePowerViewModel)] as ReactivePowerViewModel;
            if (reactivePowerTab != null)
            {
                var cosPhiUnsaved = reactivePowerTab.OperatingModes.FirstOrDefault(o => o is CosPhiUnsavedViewModel) as CosPhiUnsavedViewModel;
                if (cosPhiUnsaved != null)
                {
                    cosPhiUnsaved.StopTimer();
                }
                var qUnsaved = reactivePowerTab.OperatingModes.FirstOrDefault(o => o is QUnsavedViewModel) as QUnsavedViewModel;
                if (qUnsaved != null)
                {
                    qUnsaved.StopTimer();
                }
            }
        }

        /// <summary>
        /// Sends the local PC time to the device through an RTP special function and shows the
        /// device reply inside a success message. The format has no leading zeros, so day 5, month
        /// 3 at 14:07:09 becomes 5.3.&lt;year&gt; 14:7:9. Any exception turns into the failure text
        /// with an exclamation icon, and the message box is shown in both cases.
        /// </summary>
        private void ExecuteSetTime()
        {
            string resultFromDevice = null;
            MessageBoxImage image;
            try
            {
                var localTime = DateTime.Now;
                string formatedTime = localTime.ToString("d.M.yyyy H:m:s");
                var resultFromDeviceCell = Connection.Inverter.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.SetTime \"{0}\"", formatedTime);
                resultFromDevice = StringExtensions.SafeFormat(InverterConfig.Resources.Messages.SetTimeSuccessful, resultFromDeviceCell );
                image = MessageBoxImage.Asterisk;
            }
            catch (Exception e)
            {
                log.Warn("Set time failed", e);
                resultFromDevice = Messages.SetTimeFailed;
                image = MessageBoxImage.Exclamation;
            }

            requestService.RequestMessageBox(new RequestMessageBoxEventArgs(resultFromDevice, AssemblyInformation.ProductName, MessageBoxButton.OK, image), this);
        }

        /// <summary>
        /// Country change is checked by a service built with the password service, so menu
        /// visibility is recomputed whenever the level changes.
        /// </summary>
        private void PasswordLevelChangedHandler(object sender, PasswordLevelChangedEventArgs e)
        {
            IsCountryCodeMenuVisible = countryService.CheckIfCountryChangeAlowed();
        }

        /// <summary>
        /// Clears Busy and shows the disconnected status before asking the view to handle the lost
        /// connection.
        /// </summary>
        protected void NotifyConnectionLost()
        {
            Busy = false;
            ConnectedState = InverterConfig.Resources.MainWindow.DisconnectedStatus;
            requestService.LaunchRequest("ConnectionLost");
        }

        /// <summary>
        /// Timers are stopped first so none of them keep polling the device when the base
        /// CancelCommand runs.
        /// </summary>
        private void CloseApplication()
        {
            StopMonitoring();
            CancelCommand.Execute(null);
        }

        /// <summary>
        /// This handler and the On... handlers below only raise a named request for the view. The
        /// names must match the ones the view listens for.
        /// </summary>
        protected void OnSelectedTabItem()
        {
            requestService.LaunchRequest("MoveSelectedTabItem");
        }

        protected void OnOpenIPSettings()
        {
            requestService.LaunchRequest("OpenEthernetSettings");
        }

        protected void OnOpenAnalogueInputs()
        {
            requestService.LaunchRequest("OpenAnalogueInputsWindow");
        }

        protected void OnOpenParameterExportWindow()
        {
            requestService.LaunchRequest("OpenParameterExportWindow");
        }

        protected void OnOpenParameterImportWindow()
        {
            requestService.LaunchRequest("OpenParameterImportWindow");
        }

        protected void OnOpenRebootWindow()
        {
            requestService.LaunchRequest("OpenRebootWindow");
        }

        protected void OnOpenErrorEventWindow()
        {
            requestService.LaunchRequest("OpenErrorEventWindow");
        }

        protected void OnOpenRS485Settings()
        {
            requestService.LaunchRequest("OpenRS485SettingsWindow");
        }

        protected void OnOpenParticipantScan()
        {
            requestService.LaunchRequest("OpenParticipantScanWindow");
        }

        protected void OnOpenParticipantOverview()
        {
            requestService.LaunchRequest("OpenParticipantOverviewWindow");
        }

        protected void OnOpenPortalSettings()
        {
            // Sends the last detected capabilities, which are null if no connect has reached
            // detection yet.
            requestService.LaunchRequest("OpenPortalSettingsWindow", deviceCapabilities);
        }

        /// <summary>
        /// ConnectingDoWork calls this from the worker thread, so it re-invokes itself
        /// synchronously on the UI dispatcher before raising the request.
        /// </summary>
        protected void OnOpenCountryCodeWindow()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action(() => OnOpenCountryCodeWindow()));
            }
            else
            {
                requestService.LaunchRequest("OpenCountryCodeWindow");
            }
        }

        /// <summary>
        /// Takes a snapshot of the device details on screen plus the country and grid codes from
        /// the country view model, so the values are those of the last read.
        /// </summary>
        protected void OnOpenFirmwareUpdateWindow()
        {
            UpdateWindowDetails updatedetails = new UpdateWindowDetails()
            {
                DeviceType = InverterDetailsVM.DeviceType,
                SerialNumber = InverterDetailsVM.SerialNumber,
                MacAddress = InverterDetailsVM.MacAddress,
                CountryName = InverterDetailsVM.CountryName,
                CountryCode = (ushort)countryViewModel.CountryCodeAdapter.ControlValue,
                GridCode = (ushort)countryViewModel.GridCodeAdapter.ControlValue,
                FirmwarePackageVersion = InverterDetailsVM.FirmwarePackageVersion,
            };
            requestService.LaunchRequest("OpenFirmwareUpdateWindow", updatedetails);
        }

        protected void OnOpenDataLoggerSettings()
        {
            requestService.LaunchRequest("OpenDataLoggerSettingsWindow");
        }

        protected void OnOpenSystemOfUnits()
        {
            requestService.LaunchRequest("OpenSystemOfUnitsWindow");
        }

        protected void OpenUpdateSettingsWindow()
        {
            requestService.LaunchRequest("OpenUpdateSettingsWindow");
        }

        protected void OnOpenPreferencesSettings()
        {
            requestService.LaunchRequest("OpenPreferencesWindow");
        }

        protected void OnOpenPasswordWindow()
        {
            requestService.LaunchRequest("OpenPasswordWindow");
        }

        protected void OnOpenHelpAbout()
        {
            requestService.LaunchRequest("OpenAboutWindow");
        }

        /// <summary>
        /// Finds the help file next to the executing assembly. Before handing the path to the
        /// shell, it checks that the file exists and that a .pdf association is registered. Each
        /// failure shows a message box instead of throwing.
        /// </summary>
        protected void OpenHelpPDF()
        {
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // When the directory starts with the file prefix, TrimStart removes the leading
            // characters that belong to that prefix's character set.
            if (path.StartsWith("file:\\"))
            {
                path = path.TrimStart("file:\\".ToCharArray());
            }
            var helpFile = Path.Combine(path, InverterConfig.Resources.MainWindow.HelpFileLocation);
            log.InfoFormat("The location of the help file is: {0}", helpFile);

            FileInfo file = new FileInfo(helpFile);
            if (!file.Exists)
            {
                log.WarnFormat("The help file does not exist at {0}, or the user doesn't have enough permissions to view the file.", helpFile);
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Messages.FileNotFoundMessageText, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation), this);
            }
            else
            {
                if (!IsPDFReaderInstalled())
                {
                    log.WarnFormat("No PDF reader is installed on the user computer - no key in registry");
                    requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Messages.PDFReaderInstalationNotFoundMessageText, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation), this);
                    return;
                }
                // Process.Start with a document path opens it through its shell association. A
                // Win32Exception here is reported with the same message as a missing reader.
                try
                {
                    Process.Start(helpFile);
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    log.Info("OpenHelpPDF: System.Diagnostics.Process.Start failed", e);
                    requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Messages.PDFReaderInstalationNotFoundMessageText, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation), this);
                }
            }
        }

        /// <summary>
        /// Initializes the updater on first use, clears the skip-version setting and asks the
        /// updater to show an update. The up-to-date message appears when no update was shown.
        /// </summary>
        protected void OnCheckForUpdates()
        {
            bool isUpdateRequired = false;
            bool isSuccessfulInit = true;
            if (appUpdater.SparkleUpdater == null)
            {
                isSuccessfulInit = appUpdater.Init();
            }
            if (isSuccessfulInit)
            {
                appUpdater.ResetSkipVersionProperty();
                isUpdateRequired = appUpdater.ShowUpdateIfRequired();
            }

            if (!isUpdateRequired)
            {
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(InverterConfig.Resources.MainWindow.ApplicationUpToDate, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
            }
        }

        /// <summary>
        /// Tears down the current session and hands control to the view, which is asked to hide the
        /// main window and open the connection dialog. NewConnectionInProgress stays true until a
        /// later connecting worker completes cleanly.
        /// </summary>
        public void OpenNewConnection()
        {
            if (Connected)
            {
                StopMonitoring();
            }
            DisconnectIfConnected();
            NewConnectionInProgress = true;
            requestService.LaunchRequest("HideMainWindow");
            requestService.LaunchRequest("OpenNewConnection");
        }

        /// <summary>
        /// Fills all four password slots of the password service with the same value and sends them
        /// to the device. It runs after each connect in ConnectingWork and before disconnecting in
        /// DisconnectIfConnected.
        /// </summary>
        internal void ClearPasswordOnDevice()
        {
            var password = "1";
            var securePassword = password.ToSecureString();
            this.passwordService.SecurePassword = new SecureString[]{ securePassword, securePassword, securePassword, securePassword };
            passwordService.SendPasswordToDevice();
        }

        /// <summary>
        /// Reuses the current Connection. Monitoring is stopped, live data updating is started
        /// again, the link is dropped, and then a new worker is built and started.
        /// </summary>
        private void Reconnect()
        {
            NewConnectionInProgress = true;
            StopMonitoring();
            ActualInverterDataModel.StartUpdate();
            DisconnectIfConnected();
            InitConnectingWorker();
            ConnectAndInitialize();
        }

        private void ShowTaskBarError()
        {
            this.ProgressViewModel.TaskbarProgressState = System.Windows.Shell.TaskbarItemProgressState.Error;
        }

        /// <summary>
        /// Checks only that HKEY_CLASSES_ROOT has a .pdf key, not which program that key points to.
        /// </summary>
        private bool IsPDFReaderInstalled()
        {
            RegistryKey extensionAssociationKey = Registry.ClassesRoot.OpenSubKey(".pdf");
            return extensionAssociationKey!= null;
        }
        #endregion
        #region ConnectingWorker
        /// <summary>
        /// Runs on the worker thread. It connects and reads static data, then reads all parameters,
        /// or opens the country code window when the device has no country code yet. Business
        /// exceptions are stored in e.Result, then logged, flagged on the taskbar and shown.
        /// Update-incompatible devices get the compatibility message and all others a translated
        /// message. Other exceptions escape to RunWorkerCompleted as e.Error.
        /// </summary>
        private void ConnectingDoWork(object sender, DoWorkEventArgs e)
        {
            // InverterConfig should run in the same "language on the thread" as main thread 
            // (because of data binding and background workers)
            InverterConfig.Helpers.LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
            try
            {
                // The window stays disabled for the whole attempt and only the completion handler
                // enables it again.
                IsEnabled = false;
                ConnectingWork();
                // Without a country code the parameter pass is skipped, yet a run without
                // exceptions still ends with Connected true.
                if (Connection.IsCountryCodeSet())
                {
                    if (isFirstLoad)
                    {
                        OnSelectedTabItem();
                        isFirstLoad = false;
                    }
                    ReadParameters();
                }
                else
                {
                    OnOpenCountryCodeWindow();
                }
            }
            catch (BusinessExceptionBase exception)
            {
                log.Error("Error while connecting (ConnectingDoWork): ", exception);
                e.Result = exception;
                ShowTaskBarError();
                var ce = exception as CompatibilityException;
                if (ce != null && ce.Compatibility == DeviceCompatibility.Update_Incompatible)
                {
                    requestService.RequestCompatibilityMessageBox();
                }
                else
                {
                    string message = exceptionMngr.Translate(exception);
                    requestService.ShowErrorMessage(new MessageBoxParameters()
                    {
                        Message = message,
                        Image = MessageBoxImage.Exclamation
                    });
                }
            }
        }

        /// <summary>
        /// Runs when the worker finishes. The Connected and IsEnabled flags are only set on a clean
        /// finish. A business error caught inside DoWork (kept in Result) still enables the window,
        /// but leaves the program unconnected.
        /// </summary>
        private void ConnectingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions not caught in ConnectingDoWork arrive here. The early return leaves
            // IsEnabled, Connected and NewConnectionInProgress unchanged.
            if (e.Error != null)
            {
                string message = string.Format("{0}", Default.UnhandledException);
                log.Error("Error while connecting", e.Error);

                requestService.ShowErrorMessage(new MessageBoxParameters()
                {
                    Message = message,
                    Image = MessageBoxImage.Exclamation
                });
                return;
            }
            // Cancellation gets the same generic message and early return as an error.
            if (e.Cancelled)
            {
                string message = string.Format("{0}", Default.UnhandledException);
                log.Error("Error while connecting");

                requestService.ShowErrorMessage(new MessageBoxParameters()
                {
                    Message = message,
                    Image = MessageBoxImage.Exclamation
                });
                return;
            }
            IsEnabled = true;
        
            Connected = e.Result == null;
            NewConnectionInProgress = false;
            // Live data is read only when no business exception was stored in Result.
            if (Connected)
                ActualInverterDataModel.ReadParameters();
        }
        #endregion

        #region Notification handlers
        /// <summary>
        /// Registers this instance with the default messenger for notifications that carry an
        /// object array.
        /// </summary>
        private void RegisterNotificationHandlers()
        {
            Messenger.Default.Register<NotificationMessage<object[]>>(this, NotificationMessageHandler);
        }

        /// <summary>
        /// Dispatches by notification name only. The payload is not read, and unknown names are
        /// ignored.
        /// </summary>
        private void NotificationMessageHandler(NotificationMessage<object[]> message)
        {
            switch (message.Notification)
            {
                case "SystemOfUnitsChanged":
                    {
                        RefreshSystemOfUnits();
                        break;
                    }
                case "LanguageChanged":
                    {
                        RefreshLanguage();
                        break;
                    }
                case "RequestReconnect":
                    {
                        Reconnect();
                        break;
                    }
                // With no country set, the user is sent back to the connection dialog.
                case "NoCountrySet":
                    {
                        OpenNewConnection();
                        break;
                    }
            }
        }

        #endregion
        /// <summary>
        /// Clears every tab, including device-specific ones from a previous connection. It then
        /// adds the feed-in, power ramp and reactive power tabs, each sharing this Connection,
        /// password service and progress model.
        /// </summary>
        private void AddAlwaysVisibleTabs()
        {
            this.MonitoringTabs.Clear();
            this.MonitoringTabs.Add(new FeedInConditionsViewModel(Connection, passwordService) { ProgressViewModel = this.ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.ConnectText });
            this.MonitoringTabs.Add(new PowerRampViewModel(Connection, passwordService) { ProgressViewModel = this.ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.PowerRampText });
            this.MonitoringTabs.Add(new ReactivePowerViewModel(Connection, passwordService) { ProgressViewModel = this.ProgressViewModel, TabName = InverterConfig.Resources.ReactivePowerSettingsWindow.WindowTitle });
        }

        /// <summary>
        /// Reads both nominal values from the device into the base class properties that
        /// ValidateNominalValues and the tabs use.
        /// </summary>
        private void ReadNominalValues()
        {
            NominalVoltage = NominalValuesManager.GetNominalVoltage(Connection);
            NominalFrequency = NominalValuesManager.GetNominalFrequency(Connection);
        }

        /// <summary>
        /// Out-of-bounds values show a message and run the cancel command, and the false result
        /// makes the caller skip every parameter read.
        /// </summary>
        private bool ValidateNominalValues()
        {
            if (!NominalValuesManager.NominalValuesOk(NominalVoltage, NominalFrequency))
            {
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Messages.NominalValuesOutOfBoundsMessageText, Messages.NominalValuesMessageText, MessageBoxButton.OK, MessageBoxImage.Exclamation), this);
                CancelCommand.Execute(null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the worker thread as three progress tasks: connecting, capability check with tab
        /// creation, and reading static information. Each StartTask resets the bar to 0 of 100, and
        /// each FinishTask hides it again.
        /// </summary>
        private void ConnectingWork()
        {
            StartTask(InverterConfig.Resources.MainWindow.ConnectingTask);
            readingProgress = 0;
            // Subscribes only when no handler is attached, so repeated connects do not stack the
            // progress handler.
            if (Connection.ReadParametersProgress == null)
            {
                Connection.ReadParametersProgress += ReadParametersProgress;
            }
            ConnectedState = InverterConfig.Resources.MainWindow.ConnectionInProgressStatus;
            // Plain assignment replaces any earlier handlers, and these handlers update the
            // connected state.
            Connection.ConnectHandler = ConnectHandler;
            Connection.DisconnectHandler = DisconnectHandler;
            Connection.Connect();

            // Set right after Connect, so other code that decides parameter visibility sees this
            // device's type.
            DynamicParameterVisibilities.DeviceType = Connection.DeviceType;
            {
                Connection.DisconnectOnError += Connection_DisconnectOnError;
            }
            // Details are taken once Connect has returned. The status falls back to the
            // disconnected text if the connection does not report itself connected.
            ConnectionDetailsString = Connection.ConnectionDetailsString;
            ConnectedState = Connection.CurrentConnectedState ?
                StringExtensions.SafeFormat(InverterConfig.Resources.MainWindow.ConnectedStatus, ConnectionDetailsString) : InverterConfig.Resources.MainWindow.DisconnectedStatus;
            // The device's password slots are reset at the start of each session.
            ClearPasswordOnDevice();

            FinishTask();
            StartTask(InverterConfig.Resources.MainWindow.CheckCapabilitiesTask);
            #region device capabilities and compatibility

            // Fetches the command list, firmware version, derating and FRT state from the
            // connection into one object, which the detector turns into capabilities.
            var deviceInformation = new DeviceInformation
                                    {
                                        Commands               = Connection.GetCommands(),
                                        FirmwarePackageVersion = Connection.FirmwarePackageVersion,
                                        DeviceDerating         = Connection.ReadDeviceCapabilities(),
                                        FRTEnabled             = Connection.CheckFRT(),
                                    };

            var detector = new DeviceCapabilitiesDetector(deviceInformation);
            deviceCapabilities                     = detector.Detect();

            // The participant scan menu follows the detected SCBScan flag.
            IsParticipantScanAvailable             = deviceCapabilities.SCBScan;

            // Customized firmware only produces an information message, and connecting continues.
            if (deviceCapabilities.CustomizedFirmware)
            {
                log.Info("Customized firmware version package discovered");
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(InverterConfig.Resources.Messages.CustomizedFirmwareDetected, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
            }

            #endregion
            #region add enabled tabs
            AddEnabledTabs(deviceCapabilities);
            FinishTask();
            #endregion
            #region reading data
            StartTask(InverterConfig.Resources.MainWindow.ReadingStaticInformationTask);
            // Shares add up to 10+20+20+20+20+10 = 100, so the bar ends full when all six reads
            // succeed. The helper readers replace blank names and MAC addresses with the unknown
            // text.
            var actionsList = new List<ActionWithDuration>
                                  {
                                      new ActionWithDuration()
                                          {
                                              Action = () => InverterDetailsVM.DeviceType = ReadInverterFriendlyName(), 
                                              DurationPercent = 10
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => InverterDetailsVM.FirmwarePackageVersion = this.Connection.FirmwarePackageVersion, 
                                              DurationPercent = 20
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => InverterDetailsVM.SerialNumber = Connection.SerialNumber,
                                              DurationPercent = 20
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => InverterDetailsVM.CountryName = ReadCountryName(), 
                                              DurationPercent = 20
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => VoltageManager.ReadMaxPeakVoltagesFromInverter(Connection), 
                                              DurationPercent = 20
                                          },
                                      new ActionWithDuration()
                                          {
                                              Action = () => InverterDetailsVM.MacAddress = ReadMacAddress(),
                                              DurationPercent = 10
                                          },
                                  };
            #endregion
            // An exception in any action stops the rest and reaches ConnectingDoWork, and
            // FinishTask is not run.
            foreach (ActionWithDuration action in actionsList)
            {
                action.Action();
                ProgressViewModel.ProgressValue += action.DurationPercent;
            }
            FinishTask();
        }

        /// <summary>
        /// Adds one tab per supported grid option. Each addition runs synchronously on the UI
        /// dispatcher, because this is called from the worker thread and MonitoringTabs is bound to
        /// the view. The two power reduction options share one tab. Whichever comes first creates
        /// it, and each adds its own item, so a device with both gets one tab holding two items.
        /// </summary>
        private void AddEnabledTabs(DeviceCapabilities dc)
        {
            foreach (GridOptions option in dc.GridOptions)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    switch (option)
                    {
                        case GridOptions.ActualVoltageCutoff:
                            {
                                MonitoringTabs.Add(new ActualVoltageViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.ActualVoltageCutoffText });
                                break;
                            }
                        case GridOptions.ActualFrequencyCutoff:
                            {
                                MonitoringTabs.Add(new ActualFrequencyViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.ActualFrequencyCutoffText });
                                break;
                            }
                        case GridOptions.AverageVoltageMonitoring:
                            {
                                MonitoringTabs.Add(new AverageVoltageViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.AverageVoltageMonitoring });
                                break;
                            }
                        case GridOptions.PhaseToPhaseVoltageMonitoring:
                            {
                                MonitoringTabs.Add(new PhaseToPhaseViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.PhaseToPhaseMonitoring });
                                break;
                            }
                        case GridOptions.FaultRideThroughCutoff:
                            {
                                MonitoringTabs.Add(new FaultRideThroughViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.FaultRideThroughText });
                                break;
                            }
                        case GridOptions.PowerReductionOverFrequency:
                            {
                                // The shared tab is found through tabAccessor under
                                // PowerReductionCutoff and created here only if no earlier option
                                // created it.
                                if (tabAccessor[GridOptions.PowerReductionCutoff] == null)
                                {
                                    MonitoringTabs.Add(new PowerReductionViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.PowerReductionText });
                                }
                                var powerReduction = tabAccessor[GridOptions.PowerReductionCutoff] as PowerReductionViewModel;
                                // The frequency type from the capabilities is passed only to the
                                // over-frequency item.
                                powerReduction.PowerReductionItems.Add(new PowerReductionBasedOnOverFrequencyViewModel(Connection, passwordService, dc.FrequencyType) { ProgressViewModel = ProgressViewModel });
                                break;
                            }
                        case GridOptions.PowerReductionOverVoltage:
                            {
                                if (tabAccessor[GridOptions.PowerReductionCutoff] == null)
                                {
                                    MonitoringTabs.Add(new PowerReductionViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.PowerReductionText });
                                }
                                var powerReduction = tabAccessor[GridOptions.PowerReductionCutoff] as PowerReductionViewModel;
                                powerReduction.PowerReductionItems.Add(new PowerReductionBasedOnOverVoltageViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel });
                                break;
                            }
                        case GridOptions.RocofCutoff:
                            {
                                MonitoringTabs.Add(new RocofMonitoringViewModel(Connection, passwordService) { ProgressViewModel = ProgressViewModel, TabName = InverterConfig.Resources.MainWindow.RocofCutOffText });
                                break;
                            }
                    }
                }));
            }
        }

        /// <summary>
        /// Returns the localized unknown text when the device reports null, empty or whitespace.
        /// </summary>
        private string ReadCountryName()
        {
            string name = Connection.ReadCountryName();
            if (string.IsNullOrWhiteSpace(name))
            {
                return InverterConfig.Resources.MainWindow.UnknownText;
            }
            return name;
        }

        /// <summary>
        /// Uses the same blank-to-unknown rule as the country name.
        /// </summary>
        private string ReadInverterFriendlyName()
        {
            string name = Connection.ReadInverterName();
            if (string.IsNullOrWhiteSpace(name))
            {
                return InverterConfig.Resources.MainWindow.UnknownText;
            }
            return name;
        }

        /// <summary>
        /// Reads from the inverter properties rather than through a connection call. Blank values
        /// become the unknown text.
        /// </summary>
        private string ReadMacAddress()
        {
            string name = Connection.Inverter.Properties.MacAddress;
            if (string.IsNullOrWhiteSpace(name))
            {
                return InverterConfig.Resources.MainWindow.UnknownText;
            }
            return name;
        }

        /// <summary>
        /// Errors during a new connection or reconnect are ignored here; otherwise they go through
        /// the regular disconnect path.
        /// </summary>
        private void Connection_DisconnectOnError(object sender, EventArgs e)
        {
            if (!NewConnectionInProgress)
            {
                DisconnectHandler();
            }
        }

        /// <summary>
        /// Copies the reported percentage straight into the bar.
        /// </summary>
        private void ConnectingWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressViewModel.ProgressValue = e.ProgressPercentage;
        }
        /// <summary>
        /// Called by the connection. It updates the UI state first, then flags the application as
        /// connected so DisconnectHandler acts on the next disconnect.
        /// </summary>
        private void ConnectHandler()
        {
            ChangeConnectedState(true);
            Connection.IsApplicationConnectedToInverter = true;
        }

        /// <summary>
        /// The flag makes disconnect handling run once per connection, because a second
        /// notification finds it false and does nothing.
        /// </summary>
        private void DisconnectHandler()
        {
            if (Connection.IsApplicationConnectedToInverter)
            {
                Connection.IsApplicationConnectedToInverter = false;
                ChangeConnectedState(false);
            }
        }

        /// <summary>
        /// Sets the calling thread's cultures from settings so the resource lookups below return
        /// text in the chosen language. On connect, the details are refreshed before being
        /// formatted into the status. On disconnect, the older details are kept, the disconnected
        /// text is shown, monitoring stops and the view is told the connection was lost.
        /// </summary>
        private void ChangeConnectedState(bool status)
        {
            Thread.CurrentThread.CurrentUICulture =
                System.Globalization.CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            Thread.CurrentThread.CurrentCulture =
                new System.Globalization.CultureInfo(Settings.Default.CurrentLanguage);
            if (status)
            {
                Connection.SetConnectionDetails();
                ConnectionDetailsString = Connection.ConnectionDetailsString;
            }
            var connectedStateSuccessMessage = StringExtensions.SafeFormat(InverterConfig.Resources.MainWindow.ConnectedStatus, ConnectionDetailsString);
            var connectedStateFailureMessage = InverterConfig.Resources.MainWindow.DisconnectedStatus;
            ConnectedState = status ?
                connectedStateSuccessMessage : connectedStateFailureMessage;
            Connected = status;
            if (!status)
            {
                StopMonitoring();
                NotifyConnectionLost();
            }
        }

        /// <summary>
        /// Each call counts one more parameter regardless of parameterNumber. The cast to double
        /// avoids integer division, so 25 of 200 reports 12 percent rather than 0. It needs
        /// connectingWorker to exist with progress reporting, which InitConnectingWorker sets up.
        /// </summary>
        private void ReadParametersProgress(object sender, int parameterNumber, int total)
        {
            readingProgress++;
            connectingWorker.ReportProgress((int)((double)readingProgress / total * 100));
            ProgressViewModel.ProgressText = string.Format("{0} {1}...", InverterConfig.Resources.MainWindow.ReadingParameterTask, parameterNumber);
        }

        /// <summary>
        /// Shows a fresh 0-to-100 bar with the task name and normal taskbar state.
        /// </summary>
        private void StartTask(string taskName)
        {
            ProgressViewModel.ProgressText = taskName;
            ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.Normal;
            ProgressViewModel.ProgressValue = 0;
            ProgressViewModel.ProgressMaximum = 100;
            ProgressViewModel.ProgressVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides and resets the bar, shows the done text and turns taskbar progress off.
        /// </summary>
        private void FinishTask()
        {
            ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
            ProgressViewModel.ProgressText = Default.DoneStatus;
            ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.None;
            ProgressViewModel.ProgressValue = 0;
        }

        #region After reboot to connect or anything else

        /// <summary>
        /// Called by the reboot service. Every branch shows the waiting status and runs the same
        /// wait step, and only the follow-up differs. OpenNewConnection opens a new connection,
        /// Reconnect reconnects, and any other action closes the application.
        /// </summary>
        public void WaitAndDoActionEvent(object sender, ActionAfterRebootEventArgs obj)
        {
            ConnectedState = InverterConfig.Resources.MainWindow.WaitingForRebootStatus;
            if (obj.Action.Equals(ActionAfterReboot.OpenNewConnection))
            {
                ProgressViewModel.ExecuteProgressTask(InverterConfig.Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted);
            }
            else if (obj.Action.Equals(ActionAfterReboot.Reconnect))
            {
                ProgressViewModel.ExecuteProgressTask(InverterConfig.Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted2);
            }
            else // close app
            {
                ProgressViewModel.ExecuteProgressTask(InverterConfig.Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted3);
            }
        }

        /// <summary>
        /// Stops monitoring and disconnects before waiting, so nothing talks to the device while it
        /// reboots.
        /// </summary>
        private void waitRebootWorker_DoWork()
        {
            StopMonitoring();
            ProgressViewModel.ProgressText = Default.RebootStatus;
            DisconnectIfConnected();
            SimulateLongWait();
        }

        private void waitRebootWorker_RunWorkerCompleted()
        {
            OpenNewConnection();
        }

        private void waitRebootWorker_RunWorkerCompleted2()
        {
            Reconnect();
        }

        private void waitRebootWorker_RunWorkerCompleted3()
        {
            CloseApplication();
        }

        /// <summary>
        /// Waits the same way as WaitAndDoActionEvent but always reconnects afterwards, whatever
        /// the event argument holds.
        /// </summary>
        public void WaitAndRConnect(object sender, ActionAfterRebootEventArgs obj)
        {
            ConnectedState = InverterConfig.Resources.MainWindow.WaitingForRebootStatus;
            ProgressViewModel.ExecuteProgressTask(InverterConfig.Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted2);
        }

        /// <summary>
        /// Waits one second per step for InverterRebootTime / 1000 steps, so the constant is
        /// treated as milliseconds. Each step adds 100 divided by the step count, rounded down: 20
        /// steps add 5 each and end at 100.
        /// </summary>
        private void SimulateLongWait()
        {
            ProgressViewModel.ProgressVisibility = Visibility.Visible;
            
            for (int i = 0; i < InverterConstants.InverterRebootTime / 1000; i++)
            {
                ProgressViewModel.ProgressValue += 100 / (InverterConstants.InverterRebootTime / 1000);
                Thread.Sleep(1000);
            }
            ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
        }
#endregion
        /// <summary>
        /// Pairs a read step with its share of the 100-point progress bar. The lists above run the
        /// actions in order and add the share after each one.
        /// </summary>
        public class ActionWithDuration
        {
            public Action Action { get; set; }
            public int DurationPercent { get; set; }
        }
    }
}
