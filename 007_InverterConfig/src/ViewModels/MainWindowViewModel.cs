/*
 * Main-window view model for a WPF client that connects to an inverter, reads its parameters into
 * a set of tab view models and hands window-opening requests to a request service. The constructor
 * builds every tab view model and gives most of them the shared ProgressViewModel. Connecting
 * needs InitConnectingWorker before ConnectAndInitialize. The worker then connects, sets tab
 * visibilities from the country guideline matrix and firmware flags, and reads parameters for the
 * visible tabs only; its completion handler sets Connected. Connection callbacks, the reboot wait
 * helpers and Reconnect change the same connection state and stop or restart the tab timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Input;
using Business;
using Business.Constants;
using Business.Managers;
using Business.Enums;
using Business.Exceptions;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.ViewModels.MonitoringTabs;
using Microsoft.Win32;
using log4net;

namespace InverterConfig.ViewModels
{
  /// <summary>
  /// View model for main windows that is presented by MainWindow class
  /// </summary>
  public class MainWindowViewModel : SavingViewModel
  {
    /// <summary>
    /// Taskbar overlay images: index 0 is shown while connected and index 1 while disconnected. It
    /// stays null until InitializeImageSources is called, and until then no overlay is set.
    /// </summary>
    private IList<ImageSource> imageSources;

    /// <summary>
    /// Created only in InitConnectingWorker, so ConnectAndInitialize and ReadParametersProgress
    /// need that call first. Reconnect replaces it with a new worker each time.
    /// </summary>
    private BackgroundWorker connectingWorker;

    /// <summary>
    /// Number of parameter progress callbacks since ConnectingWork reset it to 0;
    /// ReadParametersProgress turns it into a percentage of the reported total.
    /// </summary>
    private int readingProgress;

    /// <summary>
    /// True until the first pass through ConnectingDoWork. It limits the tab-selection request and
    /// password initialisation to the first connect.
    /// </summary>
    private bool isFirstLoad;

    /// <summary>
    /// Every window-opening request and message box in this class goes through this one instance.
    /// </summary>
    private MessageRequestService requestService;

    #region commands

    #region commands

    /// <summary>
    /// Command is used to close application window (and application)
    /// </summary>
    private ICommand closeCommand;
    /// <summary>
    /// Command is used to open IP Settings
    /// </summary>
    private ICommand ipSettingsCommand;
    /// <summary>
    /// Command is used to open External Monitoring
    /// </summary>
    private ICommand externalMonitoringCommand;
    /// <summary>
    /// Command is used to open Manual Reset
    /// </summary>
    private ICommand manualResetCommand;
    /// <summary>
    /// Command is used to open Parameter Export window
    /// </summary>
    private ICommand openParameterExportWindowCommand;
    /// <summary>
    /// Command is used to open Parameter Import window
    /// </summary>
    private ICommand openParameterImportWindowCommand;
    /// <summary>
    /// Command is used to open Reboot window
    /// </summary>
    private ICommand openRebootWindowCommand;
    /// <summary>
    /// Command is used to open Error Event window
    /// </summary>
    private ICommand openErrorEventWindowCommand;
    /// <summary>
    /// Command is used to open Selftest settings
    /// </summary>
    private ICommand openSelftestWindowCommand;
    /// <summary>
    /// Command is used to open Portal Settings window
    /// </summary>
    private ICommand portalSettingsCommand;

    /// <summary>
    /// Command is used to open Country Code window
    /// </summary>
    private ICommand changeCountryCodeCommand;

    /// <summary>
    /// Command is used to open RS485 settings
    /// </summary>
    private ICommand rs485SettingsCommand;

    /// <summary>
    /// Command is used to open Participant scan result
    /// </summary>
    private ICommand participantScanCommand;

    /// <summary>
    /// Command is used to open Participant Settings window
    /// </summary>
    private ICommand participantOverviewCommand;

    /// <summary>
    /// Command is used to open Data Logger Settings window
    /// </summary>
    private ICommand dataLoggerSettingsCommand;

    /// <summary>
    /// Command is used to open Import tab settings
    /// </summary>
    private ICommand importWindowCommand;

    /// <summary>
    /// Command is used to open Analogue inputs tab settings
    /// </summary>
    private ICommand analogueInputsSettingsCommand;

    /// <summary>
    /// Command is used to open Preferences tab settings
    /// </summary>
    private ICommand preferencesCommand;

    /// <summary>
    /// Command is used to open System of units
    /// </summary>
    private ICommand systemOfUnitsCommand;

    /// <summary>
    /// Command is used to open passwords
    /// </summary>
    private ICommand userPasswordCommand;

    /// <summary>
    /// Command is used to open About
    /// </summary>
    private ICommand helpAboutCommand;

    /// <summary>
    /// Command is used to pop the help dialog
    /// </summary>
    private ICommand helpShowHelpCommand;

    /// <summary>
    /// Command is used to open new connection
    /// </summary>
    private ICommand newConnectionCommand;

    /// <summary>
    /// Command is used to reconnect
    /// </summary>
    private ICommand reconnectCommand;

    /// <summary>
    /// Command is used to delete future times
    /// </summary>
    private ICommand deleteFutureTimesCommand;

    /// <summary>
    /// Command is used to open Set Time window
    /// </summary>
    private ICommand setTimeCommand;
    #endregion
    #endregion

    #region events

    /// <summary>
    /// Raised by OnOpenUserPasswordSettings instead of a request-service call, so a subscriber must
    /// open the password settings itself.
    /// </summary>
    public event MelriTroViewModelBase.ViewEvent OpenUserPasswordSettings;
    /// <summary>
    /// Raised by OnConnectionLost unless SuppressConnectionLostMessage is set.
    /// </summary>
    public event MelriTroViewModelBase.ViewEvent ConnectionLost;

    #endregion

    public MainWindowViewModel(Connection connection):base(connection)
    {
      // Shown portal name, a fixed string set here and not read from the connection.
      PortalName = "ALTEVEL SiteLink";
      this.requestService = new MessageRequestService();
      ParametersProvider parametersProvider = new ParametersProvider();
      // Parameter definitions are refreshed before any tab view model is built, so the tab
      // constructors below run after the refresh.
      parametersProvider.RefreshParametersFromCommonData();
      // Stays true until ConnectingDoWork finishes its first successful connect step.
      this.isFirstLoad = true;

      ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.None;

      // Each tab model below shares this window's ProgressViewModel, so their progress output
      // appears in one place. ActualInverterDataModel is the one exception and gets no
      // ProgressViewModel here.
      InverterDetailsVM = new InverterDetailsViewModel();
      this.InverterDetailsVM.ProgressViewModel = this.ProgressViewModel;

      this.AverageVoltageGridModel = new AverageVoltageViewModel(this.Connection);
      this.AverageVoltageGridModel.ProgressViewModel = this.ProgressViewModel;

      this.ActualVoltageGridModel = new ActualVoltageViewModel(this.Connection); ;
      this.ActualVoltageGridModel.ProgressViewModel = this.ProgressViewModel;

      this.ActualFrequencyGridModel = new ActualFrequencyViewModel(this.Connection);
      this.ActualFrequencyGridModel.ProgressViewModel = this.ProgressViewModel;

      this.PhaseToPhaseGridModel = new PhaseToPhaseViewModel(this.Connection);
      this.PhaseToPhaseGridModel.ProgressViewModel = this.ProgressViewModel;

      this.ConnectionTimeViewModel = new ConnectionTimeViewModel(this.Connection);
      this.ConnectionTimeViewModel.ProgressViewModel = this.ProgressViewModel;

      this.FeedInConditionsViewModel = new FeedInConditionsViewModel(this.Connection);
      this.FeedInConditionsViewModel.ProgressViewModel = this.ProgressViewModel;

      this.ActualInverterDataModel = new ActualInverterDataViewModel(this.Connection);

      this.ReactivePowerViewModel = new ReactivePowerViewModel(this.Connection);
      this.ReactivePowerViewModel.ProgressViewModel = this.ProgressViewModel;

      this.PowerRampViewModel = new PowerRampViewModel(this.Connection);
      this.PowerRampViewModel.ProgressViewModel = this.ProgressViewModel;

      this.FaultRideThroughViewModel = new FaultRideThroughViewModel(this.Connection);
      this.FaultRideThroughViewModel.ProgressViewModel = this.ProgressViewModel;

      this.PowerReductionViewModel = new PowerReductionViewModel(this.Connection);
      this.PowerReductionViewModel.ProgressViewModel = this.ProgressViewModel;

      // All tabs start collapsed. They become visible only after
      // InitTabVisibilitiesBasedOnCountryGuideline runs on a connected inverter.
      InitTabVisibilities();

      this.PasswordMenuVisibility = Visibility.Collapsed;
      this.ImportMenuVisibility = Visibility.Visible;
      // Both language objects come from the saved language setting; RefreshLanguage rebuilds them
      // the same way when the setting changes.
      this.XmlLanguage = XmlLanguage.GetLanguage(Settings.Default.CurrentLanguage);
      this.CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
      this.Title = AssemblyInformation.ProductName;
      this.ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
      ConnectionDetailsString = string.Empty;
      readingProgress = 0;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Connection Lost Message 
    /// should be suppressed.
    /// </summary>
    public bool SuppressConnectionLostMessage { get; set; }

    #region commands properties

    /// <summary>
    /// Gets command that closes the application
    /// </summary>
    public ICommand CloseCommand
    {
      get
      {
        // The command is created on first access and the same RelayCommand is returned afterwards;
        // every command getter below follows this pattern.
        if (closeCommand == null)
        {
          closeCommand = new RelayCommand(param => 
          {
            CloseApplication();
          });
        }
        return closeCommand;
      }
    }

    /// <summary>
    /// Gets command that opens IP Settings Window
    /// </summary>
    public ICommand IPSettingsCommand
    {
      get
      {
        if (ipSettingsCommand == null)
        {
          ipSettingsCommand = new RelayCommand(
            param => OnOpenIPSettings()
          );
        }
        return ipSettingsCommand;
      }
    }

    /// <summary>
    /// Gets command that opens External Monitoring Window
    /// </summary>
    public ICommand ExternalMonitoringCommand
    {
        get
        {
            if (externalMonitoringCommand == null)
            {
                externalMonitoringCommand = new RelayCommand(
                    param => OnOpenExternalMonitoring()
                );
            }
            return externalMonitoringCommand;
        }
    }

    /// <summary>
    /// Gets command that opens Manual Reset Window
    /// </summary>
    public ICommand ManualResetCommand
    {
        get
        {
            if (manualResetCommand == null)
            {
                manualResetCommand = new RelayCommand(
                    param => OnOpenManualReset()
                );
            }
            return manualResetCommand;
        }
    }


    /// <summary>
    /// Gets command that opens Parameter Export Window
    /// </summary>
    public ICommand OpenParameterExportWindowCommand
    {
      get
      {
        if (openParameterExportWindowCommand == null)
        {
          openParameterExportWindowCommand = new RelayCommand(
            param => OnOpenParameterExportWindow()
          );
        }
        return openParameterExportWindowCommand;
      }
    }

    /// <summary>
    /// Gets command that opens Parameter Import Window
    /// </summary>
    public ICommand OpenParameterImportWindowCommand
    {
      get
      {
        if (openParameterImportWindowCommand == null)
        {
          openParameterImportWindowCommand = new RelayCommand(
            param => OnOpenParameterImportWindow()
          );
        }
        return openParameterImportWindowCommand;
      }
    }

    /// <summary>
    /// Open Reboot view
    /// </summary>
    public ICommand OpenRebootWindowCommand
    {
      get
      {
        if (openRebootWindowCommand == null)
        {
          openRebootWindowCommand = new RelayCommand(
            param => OnOpenRebootWindow()
            );
        }
        return openRebootWindowCommand;
      }
    }

    /// <summary>
    /// Open Error Event view
    /// </summary>
    public ICommand OpenErrorEventWindowCommand
    {
      get
      {
        if (openErrorEventWindowCommand == null)
        {
          openErrorEventWindowCommand = new RelayCommand(
            param => OnOpenErrorEventWindow()
          );
        }
        return openErrorEventWindowCommand;
      }
    }

    /// <summary>
    /// Open Selftest view
    /// </summary>
    public ICommand OpenSelftestWindowCommand
    {
      get
      {
        if (openSelftestWindowCommand == null)
        {
          openSelftestWindowCommand = new RelayCommand(
            param => OnOpenSelftestWindow()
            );
        }
        return openSelftestWindowCommand;
      }
    }

    /// <summary>
    /// Open Portal settings view
    /// </summary>
    public ICommand PortalSettingsCommand
    {
      get
      {
        if (portalSettingsCommand == null)
        {
          portalSettingsCommand = new RelayCommand(
            param => OnOpenPortalSettings()
          );
        }
        return portalSettingsCommand;
      }
    }

    /// <summary>
    /// Open Country Code view
    /// </summary>
    public ICommand ChangeCountryCodeCommand
    {
      get
      {
        if (changeCountryCodeCommand == null)
        {
          changeCountryCodeCommand = new RelayCommand(
            param => OnOpenCountryCodeWindow()
            );
        }
        return changeCountryCodeCommand;
      }
    }

    /// <summary>
    /// Open RS485 settings
    /// </summary>
    public ICommand RS485SettingsCommand
    {
      get
      {
        if (rs485SettingsCommand == null)
        {
          rs485SettingsCommand = new RelayCommand(
            param => OnOpenRS485Settings()
            );
        }
        return rs485SettingsCommand;
      }
    }

    /// <summary>
    /// Open participant scan result
    /// </summary>
    public ICommand ParticipantScanCommand
    {
      get
      {
        if (participantScanCommand == null)
        {
          participantScanCommand = new RelayCommand(
            param => OnOpenParticipantScan()
            );
        }
        return participantScanCommand;
      }
    }
    
    /// <summary>
    /// Open participant overview
    /// </summary>
    public ICommand ParticipantOverviewCommand
    {
      get
      {
        if (participantOverviewCommand == null)
        {
          participantOverviewCommand = new RelayCommand(
            param => OnOpenParticipantOverview()
            );
        }
        return participantOverviewCommand;
      }
    }

    /// <summary>
    /// Open Data Logger Settings view
    /// </summary>
    public ICommand DataLoggerSettingsCommand
    {
      get
      {
        if (dataLoggerSettingsCommand == null)
        {
          dataLoggerSettingsCommand = new RelayCommand(
            param => OnOpenDataLoggerSettings()
            );
        }
        return dataLoggerSettingsCommand;
      }
    }

    /// <summary>
    /// Open import window
    /// </summary>
    public ICommand ImportWindowCommand
    {
      get
      {
        if (importWindowCommand == null)
        {
          importWindowCommand = new RelayCommand(
            param => OnOpenImportWindow()
            );
        }
        return importWindowCommand;
      }
    }

    /// <summary>
    /// Open analogue inputs settings
    /// </summary>
    public ICommand AnalogueInputsSettingsCommand
    {
      get
      {
        if (analogueInputsSettingsCommand == null)
        {
          analogueInputsSettingsCommand = new RelayCommand(
            param => OnOpenAnalogueInputSensorsSettings()
            );
        }
        return analogueInputsSettingsCommand;
      }
    }

    /// <summary>
    /// Open preferences tab settings
    /// </summary>
    public ICommand PreferencesCommand
    {
      get
      {
        if (preferencesCommand == null)
        {
          preferencesCommand = new RelayCommand(
            param => OnOpenPreferencesSettings()
            );
        }
        return preferencesCommand;
      }
    }

    /// <summary>
    /// Open system of units
    /// </summary>
    public ICommand SystemOfUnitsCommand
    {
      get
      {
        if (systemOfUnitsCommand == null)
        {
          systemOfUnitsCommand = new RelayCommand(
            param => OnOpenSystemOfUnits()
            );
        }
        return systemOfUnitsCommand;
      }
    }

    /// <summary>
    /// Open users password
    /// </summary>
    public ICommand UserPasswordCommand
    {
      get
      {
        if (userPasswordCommand == null)
        {
          // Unlike most menu commands, this one ends in an event (OpenUserPasswordSettings) rather
          // than a named request.
          userPasswordCommand = new RelayCommand(
            param => OnOpenUserPasswordSettings()
            );
        }
        return userPasswordCommand;
      }
    }

    /// <summary>
    /// Open about dialog
    /// </summary>
    public ICommand HelpAboutCommand
    {
      get
      {
        if (helpAboutCommand == null)
        {
          helpAboutCommand = new RelayCommand(
            param => OnOpenHelpAbout()
            );
        }
        return helpAboutCommand;
      }
    }

    /// <summary>
    /// Pop the help dialog
    /// </summary>
    public ICommand HelpShowHelpCommand
    {
      get
      {
        if (helpShowHelpCommand == null)
        {
          helpShowHelpCommand = new RelayCommand(
            param => OpenHelpPDF()
            );
        }
        return helpShowHelpCommand;
      }
    }

    /// <summary>
    /// Open NewConnection window
    /// </summary>
    public ICommand NewConnectionCommand
    {
      get
      {
        if (newConnectionCommand == null)
        {
          // Disconnects first when connected, then asks the view for a new-connection dialog.
          newConnectionCommand = new RelayCommand(
            param => OnOpenNewConnection()
            );
        }
        return newConnectionCommand;
      }
    }

    /// <summary>
    /// Reconnect to inverter
    /// </summary>
    public ICommand ReconnectCommand
    {
      get
      {
        if (reconnectCommand == null)
        {
          // Reconnects with the current connection settings without showing the connection dialog.
          reconnectCommand = new RelayCommand(
            param => Reconnect()
            );
        }
        return reconnectCommand;
      }
    }

    /// <summary>
    /// Delete future times
    /// </summary>
    public ICommand DeleteFutureTimesCommand
    {
      get
      {
        if (deleteFutureTimesCommand == null)
        {
          // Reads the inverter time and offers the set-time window before asking whether to delete
          // future times.
          deleteFutureTimesCommand = new RelayCommand(
            param => OnDeleteFutureTimes()
          );
        }
        return deleteFutureTimesCommand;
      }
    }

    /// <summary>
    /// Set Time
    /// </summary>
    public ICommand SetTimeCommand
    {
      get
      {
        if (setTimeCommand == null)
        {
          // Also executed from DoSetTime when the set-time window returns true.
          setTimeCommand = new RelayCommand(
            param => ExecuteSetTime()
            );
        }
        return setTimeCommand;
      }
    }

    #endregion

    #region properties
    #region Monitoring tab models

    public AverageVoltageViewModel AverageVoltageGridModel { get; private set; }

    public ActualVoltageViewModel ActualVoltageGridModel { get; private set;}

    public ActualFrequencyViewModel ActualFrequencyGridModel { get; private set; }

    public PhaseToPhaseViewModel PhaseToPhaseGridModel { get; private set;}

    /// <summary>
    /// Not given the shared ProgressViewModel by the constructor, unlike the other tab models.
    /// </summary>
    public ActualInverterDataViewModel ActualInverterDataModel { get; set;}

    public ConnectionTimeViewModel ConnectionTimeViewModel { get; set;}

    public FeedInConditionsViewModel FeedInConditionsViewModel { get; set; }

    public PowerRampViewModel PowerRampViewModel { get; set; }

    public FaultRideThroughViewModel FaultRideThroughViewModel { get; set; }
    public PowerReductionViewModel PowerReductionViewModel { get; set; }

    public InverterDetailsViewModel InverterDetailsVM { get; set; }
    #endregion
    private ReactivePowerViewModel reactivePowerViewModel;
    public ReactivePowerViewModel ReactivePowerViewModel
    {
      get
      {
        return this.reactivePowerViewModel;
      }
      set
      {
        // Raises a change notification so bindings pick up a replaced reactive power model.
        this.reactivePowerViewModel = value;
        this.RaisePropertyChanged("ReactivePowerViewModel");
      }
    }

    /// <summary>
    /// Gets or sets the portal name
    /// </summary>
    private string portalName;
    public string PortalName
    {
      get { return this.portalName; }
      set
      {
        this.portalName = value;
        this.RaisePropertyChanged("PortalName");
      }
    }


    /// <summary>
    /// Gets or sets PasswordMenuVisibility
    /// </summary>
    private Visibility passwordMenuVisibility;
    public Visibility PasswordMenuVisibility
    {
      get
      {
        return this.passwordMenuVisibility;
      }
      set
      {
        this.passwordMenuVisibility = value;
        this.RaisePropertyChanged("PasswordMenuVisibility");
      }
    }

    /// <summary>
    /// Gets or sets ImportMenuVisibility
    /// </summary>
    private Visibility importMenuVisibility;
    public Visibility ImportMenuVisibility
    {
      get
      {
        return this.importMenuVisibility;
      }
      set
      {
        this.importMenuVisibility = value;
        this.RaisePropertyChanged("ImportMenuVisibility");
      }
    }
    /// <summary>
    /// GetsOrSets CultureLanguge
    /// </summary>
    private CultureInfo cultureLanguage;
    public CultureInfo CultureLanguage
    {
      get
      {
        return this.cultureLanguage;
      }
      set
      {
        this.cultureLanguage = value;
        this.RaisePropertyChanged("CultureLanguage");
      }
    }

    /// <summary>
    /// GetSorSets Title
    /// </summary>
    private string title;
    public string Title
    {
      get
      {
        return this.title;
      }
      set
      {
        this.title = value;
        this.RaisePropertyChanged("Title");
      }
    }

    /// <summary>
    /// Gets or sets ConnectedInformation
    /// </summary>
    private string connectedInformation;
    public string ConnectedInformation
    {
      get
      {
        return this.connectedInformation;
      }
      set
      {
        this.connectedInformation = value;
        this.RaisePropertyChanged("ConnectedInformation");
      }
    }

    private XmlLanguage xmlLanguage;
    public XmlLanguage XmlLanguage
    {
      get
      {
        return this.xmlLanguage;
      }
      set
      {
        this.xmlLanguage = value;
        this.RaisePropertyChanged("XmlLanguage");
      }
    }

    private bool isEnabled;
    public bool IsEnabled
    {
      get
      {
        return this.isEnabled;
      }
      set
      {
        this.isEnabled = value;
        this.RaisePropertyChanged("IsEnabled");
      }
    }

    /// <summary>
    /// Backing field for Connected. DisconnectIfConnected and OnOpenNewConnection read or write it
    /// directly, which skips the setter's notification and overlay update.
    /// </summary>
    private bool connected;
    public bool Connected
    {
      get { return this.connected; }
      set
      {
        this.connected = value;
        this.RaisePropertyChanged("Connected");
        // Every assignment, even of the same value, refreshes the taskbar overlay to match the new
        // state.
        ShowTaskbarDisconnection();
      }
    }

    /// <summary>
    /// Gets or sets ConnectedState
    /// </summary>
    private string connectedState;
    public string ConnectedState
    {
      get { return this.connectedState; }
      set
      {
        // Notification fires only when the text really changes, so setting the same status twice
        // raises nothing.
        if (connectedState != value)
        {
          connectedState = value;
          this.RaisePropertyChanged("ConnectedState");
        }
      }
    }

    /// <summary>
    /// True by default, so the menu item is available until ConnectingWork reads the firmware flag.
    /// </summary>
    private bool isPartcipantScanAvailable = true;

    public bool IsParticipantScanAvailable
    {
      get
      {
        return this.isPartcipantScanAvailable;
      }
      set
      {
        this.isPartcipantScanAvailable = value;
        this.RaisePropertyChanged("IsParticipantScanAvailable");
      }
    }

    /// <summary>
    /// Set by ReadOperatingHoursAndEnableCountryCodeChange at the end of every parameter read.
    /// </summary>
    private bool isCountryCodeMenuVisible;

    public bool IsCountryCodeMenuVisible
    {
      get
      { return this.isCountryCodeMenuVisible; }
      set
      {
        this.isCountryCodeMenuVisible = value;
        this.RaisePropertyChanged("IsCountryCodeMenuVisible");
      }
    }

    private bool isExternalMonitoringEnabled;

    public bool IsExternalMonitoringEnabled
    {
      get
      { return this.isExternalMonitoringEnabled; }
      set
      {
          this.isExternalMonitoringEnabled = value;
          this.RaisePropertyChanged("IsExternalMonitoringEnabled");
      }
    }

    /// <summary>
    /// Each of the tab visibility fields below does two jobs: it shows or hides the tab, and the
    /// read helpers and RefreshLanguage skip the tab when it is not Visible.
    /// </summary>
    private Visibility averageVoltageVisibility;

    public Visibility AverageVoltageVisibility
    {
      get
      {
        return averageVoltageVisibility;
      }
      set
      {
        averageVoltageVisibility = value;
        RaisePropertyChanged("AverageVoltageVisibility");
      }
    }

    private Visibility actualVoltageVisibility;

    public Visibility ActualVoltageVisibility
    {
      get
      {
        return actualVoltageVisibility;
      }
      set
      {
        actualVoltageVisibility = value;
        RaisePropertyChanged("ActualVoltageVisibility");
      }
    }

    private Visibility actualFrequencyVisibility;

    public Visibility ActualFrequencyVisibility
    {
      get
      {
        return actualFrequencyVisibility;
      }
      set
      {
        actualFrequencyVisibility = value;
        RaisePropertyChanged("ActualFrequencyVisibility");
      }
    }

    /// <summary>
    /// Set from the guideline matrix and firmware, but no read helper or RefreshLanguage step
    /// checks it.
    /// </summary>
    private Visibility rocofMonitoringVisibility;

    public Visibility RocofMonitoringVisibility
    {
      get
      {
        return rocofMonitoringVisibility;
      }
      set
      {
        rocofMonitoringVisibility = value;
        RaisePropertyChanged("RocofMonitoringVisibility");
      }
    }

    private Visibility outerCounductorVisibility;

    public Visibility OuterCounductorVisibility
    {
      get
      {
        return outerCounductorVisibility;
      }
      set
      {
        outerCounductorVisibility = value;
        RaisePropertyChanged("OuterCounductorVisibility");
      }
    }

    private Visibility faultRideThroughVisibility;

    public Visibility FaultRideThroughVisibility
    {
      get
      {
        return faultRideThroughVisibility;
      }
      set
      {
        faultRideThroughVisibility = value;
        RaisePropertyChanged("FaultRideThroughVisibility");
      }
    }

    private Visibility powerReductionVisibility;

    public Visibility PowerReductionVisibility
    {
      get
      {
        return powerReductionVisibility;
      }
      set
      {
        powerReductionVisibility = value;
        RaisePropertyChanged("PowerReductionVisibility");
      }
    }

    private string connectionDetailsString;

    public string ConnectionDetailsString
    {
      get
      {
        return connectionDetailsString;
      }
      set
      {
        connectionDetailsString = value;
        RaisePropertyChanged("ConnectionDetailsString");
      }
    }

    private bool selftestSupported;

    public bool IsSelftestSupported
    {
      get { return selftestSupported; }
      set
      {
        selftestSupported = value;
        RaisePropertyChanged("IsSelftestSupported");
      }
    }

    private bool isManualResetSupported;

    public bool IsManualResetSupported
    {
      get { return this.isManualResetSupported; }
      set
      {
        this.isManualResetSupported = value;
        RaisePropertyChanged("IsManualResetSupported");
      }
    }

    private bool isMonitoringMenuVisible;

    public bool IsMonitoringMenuVisible
    {
      get { return isMonitoringMenuVisible; }
      set
      {
        isMonitoringMenuVisible = value;
        RaisePropertyChanged("IsMonitoringMenuVisible");
      }
    }

    /// <summary>
    /// True from the moment a new connection or reconnect starts until the worker completes without
    /// error. While true, Connection_DisconnectOnError ignores disconnect errors.
    /// </summary>
    private bool newConnectionInProgress;

    public bool NewConnectionInProgress
    {
      get
      {
        return newConnectionInProgress;
      }
      set
      {
        newConnectionInProgress = value;
        RaisePropertyChanged("NewConnectionInProgress");
      }
    }

    #endregion
    #region reading parameters
    /// <summary>
    /// Reads paramerets of inverter
    /// </summary>
    private void ProgressReadParameters()
    {
      // Nominal voltage and frequency are read first because every tab read below depends on
      // validated nominal values being present.
      ReadNominalValues();

      // On invalid nominal values ValidateNominalValues has already shown a message and closed the
      // view, so no tab parameters are read.
      if (!ValidateNominalValues())
      {
        return;
      }
      // Nominal values go to the child models before any of the read actions below run.
      this.InverterDetailsVM.NominalVoltage = this.NominalVoltage;
      this.ActualVoltageGridModel.NominalVoltage = this.NominalVoltage;
      this.AverageVoltageGridModel.NominalVoltage = this.NominalVoltage;
      this.FeedInConditionsViewModel.NominalVoltage = this.NominalVoltage;
      this.PhaseToPhaseGridModel.NominalVoltage = this.NominalVoltage;
      this.ReactivePowerViewModel.ReactivePowerCharacteristicLockViewModel.NominalVoltage = this.NominalVoltage;
      this.ReactivePowerViewModel.PowerCharacteristicLockViewModel.NominalVoltage = this.NominalVoltage;

      this.InverterDetailsVM.NominalFrequency = this.NominalFrequency;
      this.ActualFrequencyGridModel.NominalFrequency = this.NominalFrequency;
      this.FeedInConditionsViewModel.NominalFrequency = this.NominalFrequency;

      // The opening 5 percent plus the step durations below (5+10+5+5+10+10+10+10+10+5+14+1 = 95)
      // bring the bar from 0 to 100.
      ProgressViewModel.ProgressValue += 5;

      // Steps run in list order on the calling thread. Each step's DurationPercent is added to the
      // progress bar only after its action finishes.
      var actionsToExecute = new List<ActionWithDuration>()
      {
        new ActionWithDuration()
        {
          Action = delegate
          {
              InverterDetailsVM.NominalVoltage = NominalVoltage;
              InverterDetailsVM.NominalFrequency = NominalFrequency;
          },
          DurationPercent = 5
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ConnectionTimeViewModel.ReadParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              FeedInConditionsViewModel.ReadParameters();
          },
          DurationPercent = 5
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              PowerRampViewModel.ReadParameters();
          },
          DurationPercent = 5
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadAverageVoltageParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadFRTParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadPowerReductionParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadActualVoltageParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadActualFrequencyParameters();
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadPhaseToPhaseParameters();
          },
          DurationPercent = 5
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReactivePowerViewModel.ReadParameters();           
          },
          DurationPercent = 14
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              ReadOperatingHoursAndEnableCountryCodeChange(); 
          },
          DurationPercent = 1
        }
      };

      // An exception in any action stops the remaining steps and propagates to ReadParameters,
      // which wraps it.
      foreach (var item in actionsToExecute)
      {
        item.Action();
        ProgressViewModel.ProgressValue += item.DurationPercent;
      }
    }

    /// <summary>
    /// This helper and the five below read a tab only when its visibility is Visible, so
    /// visibilities must be set before ProgressReadParameters runs.
    /// </summary>
    private void ReadPhaseToPhaseParameters()
    {
      if (OuterCounductorVisibility == Visibility.Visible)
      {
        PhaseToPhaseGridModel.ReadParameters();
      }
    }

    private void ReadActualFrequencyParameters()
    {
      if (ActualFrequencyVisibility == Visibility.Visible)
      {
        ActualFrequencyGridModel.ReadParameters();
      }
    }

    private void ReadActualVoltageParameters()
    {
      if (ActualVoltageVisibility == Visibility.Visible)
      {
        ActualVoltageGridModel.ReadParameters();
      }
    }

    private void ReadPowerReductionParameters()
    {
      if (PowerReductionVisibility == Visibility.Visible)
      {
        PowerReductionViewModel.ReadParameters();
      }
    }

    private void ReadFRTParameters()
    {
      if (FaultRideThroughVisibility == Visibility.Visible)
      {
        FaultRideThroughViewModel.ReadParameters();
      }
    }

    private void ReadAverageVoltageParameters()
    {
      if (AverageVoltageVisibility == Visibility.Visible)
      {
        AverageVoltageGridModel.ReadParameters();
      }
    }

    /// <summary>
    /// Called from the connecting worker after the country guideline has set the tab visibilities.
    /// </summary>
    public void ReadParameters()
    {
      try
      {
        // FinishTask is skipped when an exception occurs, so the progress bar stays visible and
        // the taskbar shows the error state.
        this.StartTask(Resources.MainWindow.ReadingParametersValuesTask);
        this.ProgressReadParameters();
        this.FinishTask();
      }
      catch (Exception ex)
      {
        this.ShowTaskBarError();
        ef.Error("Error while reading parameters.", ex);
        // Every exception type is wrapped, so callers only see ParametersReadingException, with
        // the cause kept as its inner exception.
        throw new ParametersReadingException(ex);
      }
    }
    #endregion

    #region refreshing language

    /// <summary>
    /// Refreshes language
    /// </summary>
    public void RefreshLanguage()
    {
      ef.Info("RefreshLanguage entered");
      // Rebuilt from the saved setting, so the setting must be updated before this is called.
      XmlLanguage = XmlLanguage.GetLanguage(Settings.Default.CurrentLanguage);
      CultureInfo cultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
      this.CultureLanguage = cultureLanguage;
      // These five models always receive the new culture; the tabs in the region below get it only
      // when their tab is visible.
      this.ActualInverterDataModel.CultureLanguage = cultureLanguage;
      this.ReactivePowerViewModel.CultureLanguage = cultureLanguage;
      this.FeedInConditionsViewModel.CultureLanguage = cultureLanguage;
      this.PowerRampViewModel.CultureLanguage = cultureLanguage;
      this.ConnectionTimeViewModel.CultureLanguage = cultureLanguage;

      #region availability depends on protocol
      // Collapsed tabs are skipped and keep the culture they last received.
      if (this.ActualVoltageVisibility == Visibility.Visible)
      {
        this.ActualVoltageGridModel.CultureLanguage = cultureLanguage;
      }
      if (this.ActualFrequencyVisibility == Visibility.Visible)
      {
        this.ActualFrequencyGridModel.CultureLanguage = cultureLanguage;
      }
      if (this.OuterCounductorVisibility == Visibility.Visible)
      {
        this.PhaseToPhaseGridModel.CultureLanguage = cultureLanguage;
      }
      if (AverageVoltageVisibility == Visibility.Visible)
      {
        this.AverageVoltageGridModel.CultureLanguage = cultureLanguage;
      }
      if (FaultRideThroughVisibility == Visibility.Visible)
      {
        this.FaultRideThroughViewModel.CultureLanguage = cultureLanguage;
      }
      if (PowerReductionVisibility == Visibility.Visible)
      {
        this.PowerReductionViewModel.CultureLanguage = cultureLanguage;
      }
      #endregion

      // Update state strings in viewmodel -> language dependent!!!
      this.UpdateLocalizableText();
      ef.Info("RefreshLanguage exited");
    }

    /// <summary>
    /// Refreshes text that depends on language (this is the case for all states of inverter state)
    /// </summary>
    private void UpdateLocalizableText()
    {
      ef.Info("UpdateLocalizableText entered");
      // Resource lookups here return text in the current UI culture, which is why the title and
      // status strings are re-read after a language change.
      this.Title = AssemblyInformation.ProductName;
      this.ProgressViewModel.ProgressText = Resources.Default.DoneStatus;
      // Example: when Connected is true, the ConnectedStatus format is filled with
      // ConnectionDetailsString; otherwise the disconnected text is used.
      this.ConnectedState = this.Connected ? StringManager.SafeFormat(Resources.MainWindow.ConnectedStatus, this.ConnectionDetailsString) : Resources.MainWindow.DisconnectedStatus;
      ef.Info("UpdateLocalizableText exited");
    }

    #endregion

    /// <summary>
    /// Only the actual inverter data model is told about a unit system change.
    /// </summary>
    public override void RefreshSystemOfUnits()
    {
      ef.Info("RefreshSystemOfUnits entered");
      this.ActualInverterDataModel.RefreshSystemOfUnits();
      ef.Info("RefreshSystemOfUnits exited");
    }

    #region worker

    /// <summary>
    /// Sets Connected to false first, so OnOpenNewConnection skips its disconnect branch and the
    /// overlay switches to the disconnected image.
    /// </summary>
    public void EstablishConnection()
    {
      Connected = false;
      OnOpenNewConnection();
    }
    
    /// <summary>
    /// Throws if InitConnectingWorker has not run yet, because connectingWorker is created only
    /// there.
    /// </summary>
    public void ConnectAndInitialize()
    {
      this.connectingWorker.RunWorkerAsync();
    }

    /// <summary>
    /// Called from ConnectingDoWork after Connect, because CountryCode is read from the connected
    /// inverter.
    /// </summary>
    public void InitTabVisibilitiesBasedOnCountryGuideline()
    {
      int countryCode = (int)this.Connection.CountryCode;
      List<CountrySettings> countrySettingsList;
      try
      {
        // The matrix is keyed by the numeric country code. A code missing from it hides every
        // guideline-controlled tab, after a warning message.
        countrySettingsList = CountryGuidelineMatrix.ActiveSettings[countryCode];
      }
      catch (KeyNotFoundException ex)
      {
        // #28589: problem in matrix -> already reason
        ef.Error(StringManager.SafeFormat("Country guideline not found (CountryCode={0})", countryCode), ex);
        this.requestService.RequestMessageBox(
              new RequestMessageBoxEventArgs(Resources.Messages.CountryGuidelineNotFound, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        countrySettingsList = new List<CountrySettings>();
        // treat like all false
      }
      // Reset once before the loop, because both power reduction cases below can only turn it on,
      // never off again.
      this.PowerReductionVisibility = Visibility.Collapsed;
      // Walks every CountrySettings value, so each visibility handled in the switch is recomputed
      // on every connect.
      foreach (CountrySettings countrySettingsItem in Enum.GetValues(typeof(CountrySettings)))
      {
        switch (countrySettingsItem)
        {
          case CountrySettings.ActualVoltage:
            this.ActualVoltageVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.ActualFrequency:
            this.ActualFrequencyVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.AverageVoltage:
            this.AverageVoltageVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.FRT:
            this.FaultRideThroughVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.Phase2Phase:
            this.OuterCounductorVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.PowerReductionOverFrequency:
            // Either over-frequency or over-voltage support is enough to show the power reduction
            // tab; the two sub-sections are controlled separately.
            if (countrySettingsList.Contains(countrySettingsItem))
            {
              this.PowerReductionVisibility = Visibility.Visible;
            }
            this.PowerReductionViewModel.PowerReductionBasedOnOverFrequencyVisibility = countrySettingsList.Contains(countrySettingsItem) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.PowerReductionOverVoltage:
            if (countrySettingsList.Contains(countrySettingsItem))
            {
              this.PowerReductionVisibility = Visibility.Visible;
            }
            // Example: the guideline contains PowerReductionOverVoltage but the firmware lacks
            // active voltage power reduction. The tab is shown, but the voltage section stays
            // collapsed.
            this.PowerReductionViewModel.PowerReductionBasedOnVoltageVisibility = (countrySettingsList.Contains(countrySettingsItem) && FirmwareManager.IsActiveVoltagePowerReductionAvailable) ? Visibility.Visible : Visibility.Collapsed;
            break;
          case CountrySettings.ROCOF:
            // ROCOF monitoring needs both the guideline entry and firmware support.
            this.RocofMonitoringVisibility = (countrySettingsList.Contains(countrySettingsItem) && FirmwareManager.IsROCOFAvailable) ? Visibility.Visible : Visibility.Collapsed;
            break;
        }
      }

      // Firmware support for the power reduction parameters shows the tab even when the guideline
      // lists neither power reduction setting.
      if (FirmwareManager.ArePowerReductionParametersAvailable)
      {
        this.PowerReductionVisibility = Visibility.Visible;
      }

      // Minimum feed-in power is enabled only for country codes 107 and 108 when the firmware
      // supports it. Otherwise it is reset to false.
      if (FirmwareManager.IsMinimumFeedInPowerAvailable && (countryCode == 107 || countryCode == 108))
      {
        this.PowerReductionViewModel.IsMinimumFeedInPowerAvailable = true;
      }
      else
      {
        this.PowerReductionViewModel.IsMinimumFeedInPowerAvailable = false;
      }
    }

    /// <summary>
    /// Expects at least two images, connected first and disconnected second, for
    /// ShowTaskbarDisconnection.
    /// </summary>
    public void InitializeImageSources(IList<ImageSource> imageSources)
    {
      this.imageSources = imageSources;
    }
    #endregion
    
    #region actions

    #region init connection worker

    /// <summary>
    /// A new worker is created on every call. Reconnect relies on this, because a BackgroundWorker
    /// cannot be started again while it is busy.
    /// </summary>
    public void InitConnectingWorker()
    {
      try
      {
        // Progress reporting must be enabled, because ReadParametersProgress calls ReportProgress
        // on this worker.
        connectingWorker = new BackgroundWorker();
        connectingWorker.DoWork += ConnectingDoWork;
        connectingWorker.WorkerReportsProgress = true;
        connectingWorker.ProgressChanged += ConnectingWorker_ProgressChanged;
        connectingWorker.RunWorkerCompleted += ConnectingWorker_RunWorkerCompleted;
      }
      catch (BusinessExceptionBase ex)
      {
        // Only BusinessExceptionBase is caught; the user sees a fixed message rather than the
        // handled exception text.
        ef.Error("Error while InitConnectiongWorker", ex);
        string errorMessage = ExceptionsManager.HandleException(ex);
        this.requestService.ShowErrorMessage(new MessageBoxParameters { Message = Resources.Messages.ErrorInitConnectionMessageText, Image = MessageBoxImage.Exclamation });
      }
    }

    #endregion
    
    public void DisconnectIfConnected()
    {
      // Checks the backing field; the Connected property setter is not involved here.
      if (this.connected)
      {
        Connection.Disconnect();
      }
    }

    #endregion


    #region helper methods

    /// <summary>
    /// Has no effect at all when ConnectionLost has no subscribers: Busy and ConnectedState are
    /// changed only inside that check.
    /// </summary>
    protected void OnConnectionLost()
    {
      if (ConnectionLost != null)
      {
        // Suppression hides the event only; Busy and the disconnected status are still updated
        // below.
        if (!this.SuppressConnectionLostMessage)
        {
          ConnectionLost(this, new EventArgs());
        }
        Busy = false;
        ConnectedState = Resources.MainWindow.DisconnectedStatus;
      }
    }
    /// <summary>
    /// Stops the data update and both template timers before the view closes.
    /// </summary>
    private void CloseApplication()
    {
      ActualInverterDataModel.StopUpdate();
      ReactivePowerViewModel.VariableCosPhiTemplateViewModel.StopTimer();
      ReactivePowerViewModel.VariableQTemplateViewModel.StopTimer();
      OnCloseView();
    }

    #region view events

    /// <summary>
    /// Launched once per program run, on the first connect.
    /// </summary>
    protected void OnSelectedTabItem()
    {
      this.requestService.LaunchRequest("MoveSelectedTabItem");
    }

    /// <summary>
    /// Each On... method below, except the password one, only launches a named request; what opens
    /// is decided by the handler that answers that name.
    /// </summary>
    protected void OnOpenIPSettings()
    {
      this.requestService.LaunchRequest("OpenIPSettingsWindow");
    }

    #region Delete future times

    /// <summary>
    /// Reading the inverter time comes first. If it fails, for example because the reply cannot be
    /// parsed, an error is shown and nothing is deleted.
    /// </summary>
    private void OnDeleteFutureTimes()
    {
      // get inverter time
      try
      {
        // Opens the set-time window with the inverter time. That window may set the PC time on the
        // inverter before the delete question is asked.
        this.OpenSetTimeWindow();
      }
      catch (Exception ex)
      {
        ef.Warn("An error occured while reading the inverter time.", ex);
        this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.DeleteFutureTimes.ErrorDeleteFutureTimes, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        return;
      }

      // show prepare message
      var args = new RequestMessageBoxEventArgs(Resources.DeleteFutureTimes.QuestionDeleteFutureTimes, AssemblyInformation.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question);
      this.requestService.RequestMessageBox(args);
      // args.Result is read right after the request, so the request service must fill it in before
      // it returns.
      if (args.Result == MessageBoxResult.Yes)
      {
        // delete
        try
        {
          // The work and completion delegates run through ExecuteProgressTask, so an error in the
          // work is passed on through this captured variable rather than thrown.
          Exception dftException = null;
          this.ProgressViewModel.ExecuteProgressTask(
            Resources.DeleteFutureTimes.ProgressDeletingFutureTimes,
            () =>
            {
              try
              {
                // Deleting future times can make the connection drop, so the connection-lost event
                // is suppressed for the duration; finally lifts the suppression even on failure.
                this.SuppressConnectionLostMessage = true;
                this.Connection.DeleteFutureTimes(Settings.Default.DeleteFutureTimesTimeoutMilliseconds);
              }
              catch (Exception ex)
              {
                dftException = ex;
                ef.Warn("Exception while deleting future times", ex);
              }
              finally
              {
                this.SuppressConnectionLostMessage = false;
              }
            },
            () =>
            {
              // Every failure, whatever its cause, ends in the timeout message in this branch.
              if (dftException == null)
              {
                this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.DeleteFutureTimes.SuccessfulDeleteFutureTimes, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
              }
              else
              {
                // #28966: Timeout message in case of timeout-exception
                this.requestService.ShowErrorMessage(new MessageBoxParameters() { Message = "[*] Timeout encountered while deleting future times.", Image = MessageBoxImage.Exclamation });
              }
            });
        }
        catch (Exception ex)
        {
          ef.Warn("An error occured while deleting future times.", ex);
          this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.DeleteFutureTimes.ErrorDeleteFutureTimes, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        }
      }
    }
    #endregion

    #region manual time correct

    /// <summary>
    /// Sends the PC's current local time, not the time shown in the set-time window, and reports
    /// success or failure in a message box.
    /// </summary>
    private void ExecuteSetTime()
    {
      string strMessage = null;
      MessageBoxImage image;
      try
      {
        DateTime currentTime = DateTime.Now;
        // The format pads day and month to two digits but not hour, minute or second; for example,
        // 9:07:03 is sent as 9:7:3. OpenSetTimeWindow parses the inverter reply with the same
        // format.
        string currentTimeInverterFormat = currentTime.ToString("dd.MM.yyyy H:m:s");

        // send to inverter
        string setTime = this.Connection.Inverter.ProtocolManager
          .RtpProtocol.CallSpecialFunction<string>("DORBETEC.SetTime \"{0}\"", currentTimeInverterFormat);

        // success
        strMessage = StringManager.SafeFormat(Resources.Messages.SetTimeSuccessful, setTime);
        // The inverter's reply string is put into the success message.
        image = MessageBoxImage.Asterisk;
      }
      catch (Exception ex)
      {
        ef.Warn("Set time failed", ex);
        strMessage = Resources.Messages.SetTimeFailed;
        image = MessageBoxImage.Exclamation;
      }
      // Both branches set the message and icon, so exactly one box is shown either way.
      RequestMessageBoxEventArgs args = new RequestMessageBoxEventArgs(strMessage, AssemblyInformation.ProductName, MessageBoxButton.OK, image);
      this.requestService.RequestMessageBox(args);
    }

    private void OpenSetTimeWindow()
    {
      // get inverter time
      string inverterTimeString = this.Connection.Inverter.ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.GetTime");
      // ParseExact throws when the reply does not match the format; OnDeleteFutureTimes catches
      // this and shows its error message.
      DateTime inverterTime = DateTime.ParseExact(inverterTimeString, "dd.MM.yyyy H:m:s", CultureInfo.InvariantCulture);

      // open the setTime-window
      this.DoSetTime(inverterTime);
    }

    /// <summary>
    /// The window request runs on the UI thread through ExecuteOnUI; result stays null unless the
    /// request returns a bool.
    /// </summary>
    private void DoSetTime(DateTime inverterTime)
    {
      bool? result = null;
      this.ExecuteOnUI(
        () =>
        {
          result = this.requestService.RequestWithArgumentsAndResult("OpenSetTimeWindow", inverterTime) as bool?;
        });

      // Only an explicit true sets the time; false or null leaves the inverter time unchanged.
      if (result == true)
      {
        // Executes ExecuteSetTime synchronously through the cached command.
        this.SetTimeCommand.Execute(null);
      }
    }

    #endregion

    protected void OnOpenExternalMonitoring()
    {
        this.requestService.LaunchRequest("OpenExternalMonitoring");
    }

    protected void OnOpenManualReset()
    {
        this.requestService.LaunchRequest("OpenManualReset");
    }
    protected void OnOpenParameterExportWindow()
    {
      this.requestService.LaunchRequest("OpenParameterExportWindow");
    }

    protected void OnOpenParameterImportWindow()
    {
      this.requestService.LaunchRequest("OpenParameterImportWindow");
    }

    protected void OnOpenRebootWindow()
    {
      this.requestService.LaunchRequest("OpenRebootWindow");
    }

    protected void OnOpenErrorEventWindow()
    {
      this.requestService.LaunchRequest("OpenErrorEventWindow");
    }

    protected void OnOpenSelftestWindow()
    {
      this.requestService.LaunchRequest("OpenSelftestWindow");
    }
    
    protected void OnOpenRS485Settings()
    {
      this.requestService.LaunchRequest("OpenRS485SettingsWindow");
    }

    protected void OnOpenParticipantScan()
    {
      this.requestService.LaunchRequest("OpenParticipantScanWindow");
    }

    protected void OnOpenParticipantOverview()
    {
      this.requestService.LaunchRequest("OpenParticipantOverviewWindow");
    }

    protected void OnOpenPortalSettings()
    {
      this.requestService.LaunchRequest("OpenPortalSettingsWindow");
    }

    protected void OnOpenCountryCodeWindow()
    {
      this.requestService.LaunchRequest("OpenCountryCodeWindow");
    }

    protected void OnOpenDataLoggerSettings()
    {
      this.requestService.LaunchRequest("OpenDataLoggerSettingsWindow");
    }

    protected void OnOpenImportWindow()
    {
      this.requestService.LaunchRequest("OpenImportWindow");
    }

    protected void OnOpenAnalogueInputSensorsSettings()
    {
      this.requestService.LaunchRequest("OpenAnalogueInputSensorsWindow");
    }

    protected void OnOpenSystemOfUnits()
    {
      this.requestService.LaunchRequest("OpenSystemOfUnitsWindow");
    }

    protected void OnOpenPreferencesSettings()
    {
      this.requestService.LaunchRequest("OpenPreferencesWindow");
    }

    protected void OnOpenUserPasswordSettings()
    {
      // No subscriber means nothing happens.
      if (OpenUserPasswordSettings != null)
      {
        OpenUserPasswordSettings(this, new EventArgs());
      }
    }

    protected void OnOpenHelpAbout()
    {
      this.requestService.LaunchRequest("OpenAboutWindow");
    }

    /// <summary>
    /// Opens the help PDF next to the executing assembly with the program Windows associates with
    /// the file.
    /// </summary>
    protected void OpenHelpPDF()
    {
      string helpPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // A location given as a file URI has its prefix characters removed so the path can be
      // combined below.
      if (helpPath.StartsWith(@"file:\"))
      {
        helpPath = helpPath.TrimStart(new char[] { 'f', 'i', 'l', 'e', ':', '\\' });
      }
      string filePath = Path.Combine(helpPath, Resources.MainWindow.HelpFileLocation);
      ef.InfoFormat("The location of the help file is: {0}", filePath);
      FileInfo helpFileInfo = new FileInfo(filePath);
      // Checks run in order: file present, then a .pdf registry association, then the start
      // attempt.
      if (!helpFileInfo.Exists)
      {
        ef.WarnFormat("The help file does not exist at {0}, or the user doesn't have enough permissions to view the file.", filePath);
        this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.Messages.FileNotFoundMessageText, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
      }
      else if (!IsPDFReaderInstalled())
      {
        //Reader not installed. User should be informed.
        ef.WarnFormat("No PDF reader is installed on the user computer - no key in registry");
      }
      else
      {
        try
        {
          // Passing a document path to Process.Start opens it with the associated application.
          Process.Start(filePath);
        }
        // filter for Win32Exception because Win32 Access Exception appears
        // to be an exception thrown when an invalid parameter is sent 
        // to Process.Start() also because of that the user will be informed
        // of the fact that there is no PDF reader installed on their machine.
        catch (Win32Exception ex)
        {
          ef.Info("OpenHelpPDF: System.Diagnostics.Process.Start failed", ex);
          this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.Messages.PDFReaderInstalationNotFoundMessageText, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        }
      }
    }

    /// <summary>
    /// When connected, stops the data update and disconnects before asking for a new connection.
    /// The backing field is cleared directly, so no Connected notification is raised here.
    /// </summary>
    protected void OnOpenNewConnection()
    {
      if (this.connected)
      {
        ActualInverterDataModel.StopUpdate();
        this.Connection.Disconnect();
        this.connected = false;
      }
      // Set before the request, so disconnect errors from the old connection are ignored until the
      // next successful connect.
      NewConnectionInProgress = true;
      this.requestService.LaunchRequest("OpenNewConnection");
    }

    /// <summary>
    /// Keeps the current connection settings: stops and restarts the data update and template
    /// readers, disconnects, builds a new worker and runs it.
    /// </summary>
    protected void Reconnect()
    {
      // Set first, so the disconnect below does not trigger DisconnectHandler through
      // DisconnectOnError.
      NewConnectionInProgress = true;
      ActualInverterDataModel.StopUpdate();
      ActualInverterDataModel.StartUpdate();
      ReactivePowerViewModel.VariableCosPhiTemplateViewModel.StopTimer();
      ReactivePowerViewModel.VariableCosPhiTemplateViewModel.InitContinuousDataReader();
      ReactivePowerViewModel.VariableQTemplateViewModel.StopTimer();
      ReactivePowerViewModel.VariableQTemplateViewModel.InitContinuousDataReader();
      // The disconnect must happen before the new worker starts; ConnectingWork calls Connect
      // again on the same Connection.
      this.Connection.Disconnect();
      InitConnectingWorker();
      ConnectAndInitialize();
    }

    #endregion
    #region miscelaneous

    /// <summary>
    /// Collapses every guideline-controlled tab; called by the constructor before any country code
    /// is known.
    /// </summary>
    public void InitTabVisibilities()
    {
      this.ActualVoltageVisibility = Visibility.Collapsed;
      this.AverageVoltageVisibility = Visibility.Collapsed;
      this.ActualFrequencyVisibility = Visibility.Collapsed;
      this.FaultRideThroughVisibility = Visibility.Collapsed;
      this.OuterCounductorVisibility = Visibility.Collapsed;
      this.PowerReductionVisibility = Visibility.Collapsed;
      this.RocofMonitoringVisibility = Visibility.Collapsed;
    }
    private void ShowTaskBarError()
    {
      ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.Error;
    }
    /// <summary>
    /// Does nothing until InitializeImageSources has supplied a non-empty list.
    /// </summary>
    private void ShowTaskbarDisconnection()
    {
      if (this.imageSources != null && this.imageSources.Count > 0)
      {
        TaskbarOverlay = this.connected ? this.imageSources[0] : this.imageSources[1];
      }
    }
    /// <summary>
    /// The menu is visible while the operating hours are at most the value of inverter parameter
    /// 180; for example, 12 hours against 20 shows it and 25 against 20 hides it.
    /// </summary>
    private void ReadOperatingHoursAndEnableCountryCodeChange()
    {
      double operatingHours = ParameterManager.ReadOperatingHours(this.Connection);
      double fieldDeviceHour = ParameterManager.ReadInverterParameter(this.Connection, (ushort)180);
      this.IsCountryCodeMenuVisible = operatingHours <= fieldDeviceHour;
    }

    /// <summary>
    /// Only the presence of a .pdf key under HKEY_CLASSES_ROOT is checked, not which program it
    /// points to.
    /// </summary>
    private bool IsPDFReaderInstalled()
    {
      RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(".pdf");
      return regKey != null;
    }
    #endregion
  
    #region worker methods

    #region connecting worker    
    /// <summary>
    /// Runs on the connecting BackgroundWorker thread. The order is fixed: connect first, then set
    /// tab visibilities from the country code, then read parameters. ReadParameters skips any tab
    /// whose visibility is Collapsed, so the visibilities must already be set when it runs. Only
    /// BusinessConnectException and BusinessExceptionBase are caught here. Those are reported
    /// straight away and stored in e.Result, so RunWorkerCompleted enables the window but leaves
    /// the program unconnected. Any other exception reaches RunWorkerCompleted as e.Error.
    /// </summary>
    private void ConnectingDoWork(object sender, DoWorkEventArgs e)
    {
      //this is in order to read information about inverter that can be shown on MainWindow (canot be done in OnInitialized
      //because the language will be defaulted left side for parameters headers and other static information
      LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
      // Any failure in connecting, tab setup or parameter reading skips the remaining steps of
      // this try.
      String errorMessage;
      MessageBoxParameters messageBoxData;
      try
      {
        // Stays false until RunWorkerCompleted reaches its success branch.
        this.IsEnabled = false;
        this.ConnectingWork();
        //InitTabVisibilitiesBasedOnCountryGuideline must be executed after succesful "ConnectingWork". Otherwise some new visibility logic depends on country code which isn't at that time read
        InitTabVisibilitiesBasedOnCountryGuideline();
        // The tab-selection request is sent only on the first successful connect; isFirstLoad is
        // also read by InitPasswordMechanism in ConnectingWork before it is cleared here.
        if (this.isFirstLoad)
        {
          this.OnSelectedTabItem();
          this.isFirstLoad = false;
        }
        // ReadParameters wraps every exception in ParametersReadingException before it reaches the
        // catches below.
        this.ReadParameters();
      }
      catch (BusinessConnectException ex)
      {
        ef.Error("Error while connecting (ConnectingDoWork): ", ex);
        e.Result = ex;
        // error handling and user notification will be done by ConnectingWorker_RunWorkerCompleted
        // the reason to show a MessageBox here is the async behaviour of the system!
        // catch without rethrow is intentional!
        this.ShowTaskBarError();
        errorMessage = ExceptionsManager.HandleException(ex);
        this.requestService.ShowErrorMessage(new MessageBoxParameters { Message = errorMessage, Image = MessageBoxImage.Exclamation });
      }
      catch (BusinessExceptionBase ex)
      {
        ef.Error("Error while connecting (ConnectingDoWork): ", ex);
        e.Result = ex;
        // error handling and user notification will be done by ConnectingWorker_RunWorkerCompleted
        // the reason to show a MessageBox here is the async behaviour of the system!
        // catch without rethrow is intentional!
        this.ShowTaskBarError();
        errorMessage = ExceptionsManager.HandleException(ex);
        this.requestService.ShowErrorMessage(new MessageBoxParameters { Message = errorMessage, Image = MessageBoxImage.Exclamation });
      }
    }

    /// <summary>
    /// After connection or exception has happened
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConnectingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      String errorMessage;
      String sErrorDetails;
      MessageBoxParameters messageBoxData;
      // e.Error is set only for exceptions not caught in ConnectingDoWork; in this branch
      // IsEnabled and NewConnectionInProgress keep their values.
      if (e.Error != null)
      {
        //exception has happened during progress task
        errorMessage = e.Error.Message;
        sErrorDetails = String.Format("{0}", Resources.Default.UnhandledException);
        ef.Error("Error while connecting", e.Error);
        this.requestService.ShowErrorMessage(new MessageBoxParameters { Message = sErrorDetails, Image = MessageBoxImage.Exclamation });
      }
      else if (e.Cancelled)
      {
        sErrorDetails = String.Format("{0}", Resources.Default.UnhandledException);
        ef.Error("Error while connecting");
        this.requestService.ShowErrorMessage(new MessageBoxParameters { Message = sErrorDetails, Image = MessageBoxImage.Exclamation });
      }
      else
      {
        // Reached both on success and after a caught business exception, so the window is
        // re-enabled either way.
        this.IsEnabled = true;
        // ConnectingDoWork puts the caught exception in e.Result, so a non-null result means the
        // connect failed and Connected becomes false.
        this.Connected = e.Result == null;
        this.NewConnectionInProgress = false;
        // Actual inverter data is read only after a successful connect.
        if (this.Connected)
          this.ActualInverterDataModel.ReadParameters();
      }
    }

    /// <summary>
    /// Both values are read from the inverter and stored on the base view model for
    /// ProgressReadParameters to validate and pass on.
    /// </summary>
    private void ReadNominalValues()
    {
      this.NominalVoltage = NominalValuesManager.GetNominalVoltage(this.Connection);

      this.NominalFrequency = NominalValuesManager.GetNominalFrequency(this.Connection);
    }

    /// <summary>
    /// Besides the two nominal values, the check gets the device type and whether parameter 45
    /// exists in the inverter's parameter list.
    /// </summary>
    private bool ValidateNominalValues()
    {
      if (!NominalValuesManager.NominalValuesOk(this.NominalVoltage, this.NominalFrequency, this.Connection.DeviceType, this.Connection.Inverter.Parameters.ParametersList.ContainsKey((ushort)45)))
      {
        this.requestService.RequestMessageBox(
          new RequestMessageBoxEventArgs(Resources.Messages.NominalValuesOutOfBoundsMessageText, Resources.Messages.NominalValuesMessageText, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        
        // The view is closed on invalid values, and false tells ProgressReadParameters to stop
        // reading.
        OnCloseView();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Two progress tasks in a row: connecting, then reading static inverter information.
    /// </summary>
    private void ConnectingWork()
    {
      this.StartTask(Resources.MainWindow.ConnectingTask);
      this.readingProgress = 0;
      // A handler is attached only when nothing is attached yet, so repeated connects do not add
      // it twice.
      if (this.Connection.ReadParametersProgress == null)
      {
        this.Connection.ReadParametersProgress += this.ReadParametersProgress;
      }
      ConnectedState = Resources.MainWindow.ConnectionInProgressStatus;
      // Both handlers are set before Connect, so connection state changes during connecting
      // already reach this view model.
      this.Connection.ConnectHandler = this.ConnectHandler;
      this.Connection.DisconnectHandler = this.DisconnectHandler;
      this.Connection.Connect();
      this.Connection.DisconnectOnError += this.Connection_DisconnectOnError;
      this.IsSelftestSupported = FirmwareManager.IsSelftestSupported;
      this.IsManualResetSupported = FirmwareManager.IsManualResetAvailable ;
      this.IsParticipantScanAvailable = FirmwareManager.IsParticipantScanAvailable;
      this.IsExternalMonitoringEnabled = FirmwareManager.IsExternalMonitoringAvailable;
      // The monitoring menu is shown when at least one of its two entries is supported.
      this.IsMonitoringMenuVisible = this.IsExternalMonitoringEnabled || this.IsManualResetSupported;
      if (FirmwareManager.IsFirmwareVersionCustomized)
      {
        ef.Info("Customized firmware version package discovered");
        this.requestService.RequestMessageBox(
          new RequestMessageBoxEventArgs(Resources.Messages.CustomizedFirmwareDetected, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
      }
      ConnectionDetailsString = this.Connection.ConnectionDetailsString;
      // Uses the connection's own current state, so the status text can read disconnected even
      // after Connect returned.
      this.ConnectedState = this.Connection.CurrentConnectedState ? StringManager.SafeFormat(Resources.MainWindow.ConnectedStatus, this.ConnectionDetailsString) : Resources.MainWindow.DisconnectedStatus;
      this.FinishTask();

      this.StartTask(Resources.MainWindow.ReadingStaticInformationTask);
      // Durations 10+10+20+20+20+20 add up to 100, so the bar fills exactly once for this task.
      var actionsToExecute = new List<ActionWithDuration>()
      {
        new ActionWithDuration()
        {
          Action = InitPasswordMechanism,
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
             InverterDetailsVM.DeviceType = DeviceTypeNameTranslator.GetHumanReadableName(Connection.DeviceType);
          },
          DurationPercent = 10
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              InverterDetailsVM.FirmwarePackageVersion = Connection.FirmwarePackageVersion;
          },
          DurationPercent = 20
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              InverterDetailsVM.SerialNumber = Connection.SerialNumber;
          },
          DurationPercent = 20
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              InverterDetailsVM.CountryName = ReadCountryName();
          },
          DurationPercent = 20
        },
        new ActionWithDuration()
        {
          Action = delegate
          {
              VoltageManager.ReadMaxPeakVoltagesFromInverter(this.Connection);
          },
          DurationPercent = 20
        }
      };

      // Progress advances after each action; an exception stops the list and reaches
      // ConnectingDoWork.
      foreach (var item in actionsToExecute)
      {
        item.Action();
        ProgressViewModel.ProgressValue += item.DurationPercent;
      }

      this.FinishTask();
    }

    /// <summary>
    /// A null, empty or whitespace country name from CountryManager becomes the localized unknown
    /// text.
    /// </summary>
    private String ReadCountryName()
    {
      String countryName = CountryManager.GetCountryName((int)this.Connection.CountryCode);
      return !String.IsNullOrWhiteSpace(countryName)? countryName : Resources.MainWindow.UnknownText;
    }

    /// <summary>
    /// Passwords are loaded only on the first connect; reconnects keep the existing dictionary.
    /// </summary>
    private void InitPasswordMechanism()
    {
      if (isFirstLoad)
      {
        PasswordManager.InitPasswordsDictionary(this.Connection);
      }
    }
    
    /// <summary>
    /// Ignored while a new connection or reconnect is in progress; otherwise handled like a normal
    /// disconnect.
    /// </summary>
    private void Connection_DisconnectOnError(object sender, EventArgs e)
    {
      if (!this.NewConnectionInProgress)
      {
        this.DisconnectHandler();
      }
    }

    /// <summary>
    /// The worker raises this on the thread that started it, so the progress bar is updated from
    /// there.
    /// </summary>
    private void ConnectingWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      this.ProgressViewModel.ProgressValue = e.ProgressPercentage;
    }
    #endregion

    #region connecting worker previously


    /// <summary>
    /// Called by the Connection after a connect; it updates the status before marking the
    /// application as connected.
    /// </summary>
    private void ConnectHandler()
    {
      this.ChangeConnectedState(true);
      this.Connection.IsApplicationConnectedToInverter = true;
    }

    /// <summary>
    /// Clearing the flag before ChangeConnectedState makes a second call do nothing, so
    /// connection-lost handling runs once per disconnect.
    /// </summary>
    private void DisconnectHandler()
    {
      if (this.Connection.IsApplicationConnectedToInverter)
      {
        this.Connection.IsApplicationConnectedToInverter = false; // this special check is needed because of multithreading
        this.ChangeConnectedState(false);
      }
    }

    private void ChangeConnectedState(bool status)
    {
      // This may run on a connection thread, so the thread's UI culture is set first and the
      // status resources resolve in the chosen language.
      Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
      Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.Default.CurrentLanguage);
      // On connect the connection details are refreshed first, so the connected status text
      // includes the current details.
      if (status)
      {
        this.Connection.SetConnectionDetails();
        ConnectionDetailsString = this.Connection.ConnectionDetailsString;
      }
      string sConnected = StringManager.SafeFormat(Resources.MainWindow.ConnectedStatus, this.ConnectionDetailsString);
      string sDisconnected = Resources.MainWindow.DisconnectedStatus;
      this.ConnectedState = status ? sConnected : sDisconnected;
      this.Connected = status;
      // On disconnect the lost event fires first, then the template timers and data update stop.
      if (!status)
      {
        this.OnConnectionLost();
        ReactivePowerViewModel.VariableCosPhiTemplateViewModel.StopTimer();
        ReactivePowerViewModel.VariableQTemplateViewModel.StopTimer();
        ActualInverterDataModel.StopUpdate();
      }
    }

    /// <summary>
    /// Example: after 30 callbacks with a total of 120, (30 / 120) * 100 reports 25 percent.
    /// </summary>
    private void ReadParametersProgress(object sender, int parameterNumber, int total)
    {
      this.readingProgress += 1;
      // Depends on connectingWorker existing and having progress reporting enabled, as
      // InitConnectingWorker sets it up.
      this.connectingWorker.ReportProgress((int)(((double)this.readingProgress / (double)total) * 100));
      this.ProgressViewModel.ProgressText = String.Format("{0} {1}...", Resources.MainWindow.ReadingParameterTask, parameterNumber);
    }
    #endregion
    #endregion

    #region progress task

    /// <summary>
    /// Resets the bar to 0 of 100 and shows it, ready for the percentages that each step list adds.
    /// </summary>
    private void StartTask(String taskName)
    {
      this.ProgressViewModel.ProgressText = taskName;
      this.ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.Normal;
      this.ProgressViewModel.ProgressValue = 0.0;
      this.ProgressViewModel.ProgressMaximum = 100.0;
      this.ProgressViewModel.ProgressVisibility = Visibility.Visible;
    }

    /// <summary>
    /// Hides the bar, clears the taskbar state and resets the value to 0 for the next task.
    /// </summary>
    private void FinishTask()
    {
      this.ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
      this.ProgressViewModel.ProgressText = Resources.Default.DoneStatus;
      this.ProgressViewModel.TaskbarProgressState = TaskbarItemProgressState.None;
      this.ProgressViewModel.ProgressValue = 0.0;
    }
    #endregion

    #region wait and reconnect
    /// <summary>
    /// All three branches wait the same way; they differ only in what follows: ReConnect opens the
    /// new-connection dialog, SelectImportWindow runs Reconnect, and any other action closes the
    /// application.
    /// </summary>
    public void WaitAndDoActionEvent(object sender, ActionAfterRebootEventArgs obj)
    {
      this.ConnectedState = Resources.MainWindow.WaitingForRebootStatus;
      if (obj.Action.Equals(ActionAfterReboot.ReConnect))
        ProgressViewModel.ExecuteProgressTask(Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted);
      else if (obj.Action.Equals(ActionAfterReboot.SelectImportWindow))
      {
        ProgressViewModel.ExecuteProgressTask(Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted2);
      }
      else
      {
        ProgressViewModel.ExecuteProgressTask(Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted3);
      }
    }

    /// <summary>
    /// Stops every timer and the data update before disconnecting, so nothing polls the inverter
    /// during the reboot wait.
    /// </summary>
    private void waitRebootWorker_DoWork()
    {
      ReactivePowerViewModel.VariableCosPhiTemplateViewModel.StopTimer();
      ReactivePowerViewModel.VariableQTemplateViewModel.StopTimer();
      ActualInverterDataModel.StopUpdate();
      this.ProgressViewModel.ProgressText = Resources.Default.RebootStatus;
      DisconnectIfConnected();
      SimulateLongWait();
    }

    /// <summary>
    /// Follows a ReConnect action: opens the new-connection dialog.
    /// </summary>
    private void waitRebootWorker_RunWorkerCompleted()
    {
      OnOpenNewConnection();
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
    /// Always reconnects with the current settings after the reboot wait, whatever action the
    /// arguments carry.
    /// </summary>
    public void WaitAndRConnect(object sender, ActionAfterRebootEventArgs obj)
    {
      this.ConnectedState = Resources.MainWindow.WaitingForRebootStatus;
      ProgressViewModel.ExecuteProgressTask(Resources.MainWindow.WaitingForRebootStatus, waitRebootWorker_DoWork, waitRebootWorker_RunWorkerCompleted2);
    }

    /// <summary>
    /// Just simulates the wait
    /// </summary>
    private void SimulateLongWait()
    {
      // Does no work of its own: it only waits out the reboot time in one-second sleeps and
      // advances the bar.
      this.ProgressViewModel.ProgressVisibility = Visibility.Visible;
      // Example: a reboot time of 20000 ms gives 20 iterations, each adding 100 / 20 = 5 percent
      // with integer division.
      for (int i = 0; i < InverterConstants.InverterRebootTime / 1000; i++)
      {
        this.ProgressViewModel.ProgressValue += 100 / (InverterConstants.InverterRebootTime / 1000);
        Thread.Sleep(1000);
      }
      this.ProgressViewModel.ProgressVisibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Runs the reboot wait as a progress task with no completion action.
    /// </summary>
    private void SimulateLongWait2()
    {
      ProgressViewModel.ExecuteProgressTask(Resources.MainWindow.WaitingForRebootStatus, SimulateLongWait, null);
    }
    #endregion

    #region nested types

    /// <summary>
    /// Pairs one loading step with the percentage it adds to the progress bar; the step lists in
    /// ProgressReadParameters and ConnectingWork use it.
    /// </summary>
    public class ActionWithDuration
    {
      public Action Action { get; set; }
      public int DurationPercent { get; set; }
    }
    #endregion
    #endregion   
  }
}
