/*
 * Main-window view model that holds the list of inverters, the scan state, the UI language and the
 * imported-settings view model, and turns its commands into view events or a parameter-save run. A
 * save run marks every activated inverter TO_BE_SAVED and starts at most
 * Settings.Default.NrOfInvertersToImport worker tasks. Each task's continuation then takes the
 * next waiting inverter on the dispatcher, so that number caps how many inverters are saved at the
 * same time. One CancellationTokenSource per run is shared by all tasks through CancelToken. The
 * scanning side calls StartScan first, then AddInverterWithSuccess or IpScannedFailed per address,
 * then FinishScanInverters. RefreshLanguage re-derives the status text and error texts from stored
 * states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.IO;
using log4net;

using MultiMelriTro.Constants;
using MultiMelriTro.EventArguments;
using MultiMelriTro.Helpers;
using MultiMelriTro.Resources;
using MultiMelriTro.Properties;
using MultiMelriTro.Connect;

using ALTEVEL.Data;
using ALTEVEL.ImportExport;
using ALTEVEL.Entities;
using Business.Constants;

using ComDLL.ConnectionSettings;
using ComDLL.Device;

using InverterCertification;

namespace MultiMelriTro.ViewModels
{
    /// <summary>
    /// This is the most important ViewModel of the application.
    /// </summary>
    class MainViewModel : ViewModelBase
    {
        #region Constants

        private string applicationName;
        /// <summary>
        /// Null until StartScan assigns a new list, so IpScannedFailed and FinishScanInverters
        /// depend on StartScan having run first.
        /// </summary>
        private List<ConnectionSettingsBase> notFoundInverters;
        private string statusText = null;
        private bool isScanning = false;
        private CultureInfo cultureLanguage;
        private XmlLanguage xmlLanguage;
        /// <summary>
        /// Created with the object so that commands, queries and the scan handlers can use the list
        /// before any inverter is added.
        /// </summary>
        private ObservableCollection<InverterViewModel> invertersList = new ObservableCollection<InverterViewModel>();
        private ImportSettingsViewModel importViewModel;
        private bool gridManagementChecked;
        private bool countrySettingsChecked;
        /// <summary>
        /// isSaving is true from ExecuteSave until the last task finishes or a cancel is handled;
        /// savingCancelling is true from CancelSave until a continuation observes the cancellation.
        /// </summary>
        private bool isSaving;
        private bool savingCancelling;
        /// <summary>
        /// cancelToken is taken from cancelTokenSource at the start of each save run; until the
        /// first run it is the default token, which is never cancelled.
        /// </summary>
        private CancellationToken cancelToken;
        private CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// Holds only the most recently started task; earlier tasks keep running with their own
        /// continuations attached.
        /// </summary>
        private Task task;
        private object thisLock = new object();
        /// <summary>
        /// Built once per process from the local application data folder plus company and product
        /// folders; every activation check in this class reads this same file.
        /// </summary>
        private static readonly string ActivationStorageFullPath = System.IO.Path.Combine(
                                                                     Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                                     AssemblyInformation.CompanyName,
                                                                     AssemblyInformation.ProductName,
                                                                     "ActivationStorage.enc");
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the window title.
        /// </summary>
        public new string ApplicationName
        {
            // The new modifier hides the base member, so code that reads ApplicationName through a
            // ViewModelBase reference gets the base value, not this field.
            get { return applicationName; }
            set
            {
                applicationName = value;
                OnPropertyChanged("ApplicationName");
            }
        }

        /// <summary>
        /// Gets and sets the list of the inverters not found while scanning.
        /// </summary>
        public List<ConnectionSettingsBase> NotFoundInverters
        {
            get { return notFoundInverters; }
            // Unlike the other setters, this one raises no change notification, because the list
            // is only read back in code and not bound.
            set { notFoundInverters = value; }
        }

        /// <summary>
        /// Gets and sets the text of the status bar.
        /// </summary>
        public string StatusText
        {
            get { return statusText; }
            set
            {
                statusText = value;
                OnPropertyChanged("StatusText");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the scanning for inverters is running or not.
        /// </summary>
        public bool IsScanning
        {
            get { return isScanning; }
            set
            {
                isScanning = value;
                OnPropertyChanged("IsScanning");
            }
        }

        /// <summary>
        /// Gets or sets the list of all connected inverters.
        /// </summary>
        public ObservableCollection<InverterViewModel> InvertersList
        {
            get { return invertersList; }
            set
            {
                // Replacing the collection raises a notification; the handlers here read the
                // property on every use, so they follow the new instance.
                invertersList = value;
                OnPropertyChanged("InvertersList");
            }
        }

        /// <summary>
        /// Gets and sets the current language settings of the application
        /// </summary>
        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // Besides binding, this culture is copied onto worker threads and scan threads so
                // that resource strings built there use the selected language.
                cultureLanguage = value;
                OnPropertyChanged("CultureLanguage");
            }
        }

        /// <summary>
        /// Gets and sets the current language settings of the application
        /// </summary>
        public XmlLanguage XmlLanguage
        {
            get { return xmlLanguage; }
            set
            {
                xmlLanguage = value;
                OnPropertyChanged("XmlLanguage");
            }
        }

        /// <summary>
        /// Gets and sets the import view model.
        /// </summary>
        public ImportSettingsViewModel ImportViewModel
        {
            get { return importViewModel; }
            set
            {
                importViewModel = value;
                OnPropertyChanged("ImportViewModel");
            }
        }

        /// <summary>
        /// Gets and sets flag for the Grid Management field.
        /// </summary>
        public bool GridManagementChecked
        {
            get { return gridManagementChecked; }
            set
            {
                // This flag and CountrySettingsChecked both gate CanExecuteSaveCommand;
                // SaveParametersToInverter copies them into the importer when a save starts.
                gridManagementChecked = value;
                OnPropertyChanged("GridManagementChecked");
            }
        }

        /// <summary>
        /// Gets and sets flag for the Country Settings field.
        /// </summary>
        public bool CountrySettingsChecked
        {
            get { return countrySettingsChecked; }
            set
            {
                countrySettingsChecked = value;
                OnPropertyChanged("CountrySettingsChecked");
            }
        }

        /// <summary>
        /// Gets and sets saving to inverter state.
        /// </summary>
        public bool IsSaving
        {
            get { return isSaving; }
            set
            {
                // ExecuteSaveCommand branches on this flag, so the same command either starts a
                // run or asks to cancel the running one.
                isSaving = value;
                OnPropertyChanged("IsSaving");
            }
        }

        /// <summary>
        /// Gets and sets saving to inverter state.
        /// </summary>
        public bool SavingCancelling
        {
            get { return savingCancelling; }
            set
            {
                // Feeds CanExecuteSaveCommand, which disables the save command while a cancel is
                // pending.
                savingCancelling = value;
                OnPropertyChanged("SavingCancelling");
            }
        }

        /// <summary>
        /// The cancellation token used for cancelling saving process.
        /// </summary>
        protected CancellationToken CancelToken
        {
            // Worker tasks and SaveParametersToInverter read the token through this property each
            // time they check it.
            get { return cancelToken; }
            set { cancelToken = value; }
        }

        #endregion

        #region Commands

        private ICommand deleteRowCommand = null;
        public ICommand DeleteRowCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance; the other command getters follow the same pattern.
                if (deleteRowCommand == null)
                {
                    deleteRowCommand = new RelayCommand(OnDeleteRowCommand);
                }
                return deleteRowCommand;
            }
        }

        /// <summary>
        /// Rows are identified by IP address, and only the first match is removed.
        /// </summary>
        private void OnDeleteRowCommand(object ipAddressAsString)
        {
            InverterViewModel inverter =
                InvertersList.FirstOrDefault(i => i.IP.Equals(ipAddressAsString));

            // If the inverter is null or is saving, we can't remove it.
            if (inverter == null || inverter.SaveStatus == SaveState.SAVING)
            {
                return;
            }

            if (inverter != null)
            {
                InvertersList.Remove(inverter);
            }
        }

        private ICommand closeCommand = null;
        public ICommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                {
                    // Closing is delegated to OnCloseView in the base class.
                    closeCommand = new RelayCommand(param => this.CloseApplication());
                }

                return closeCommand;
            }
        }

        private ICommand languageSettingsCommand = null;
        public ICommand LanguageSettingsCommand
        {
            get
            {
                if (languageSettingsCommand == null)
                {
                    languageSettingsCommand = new RelayCommand(param => OnOpenPreferencesSettings());
                }
                return languageSettingsCommand;
            }
        }

        /// <summary>
        /// True while a requested scan cancellation is in progress; FinishScanInverters clears it,
        /// and RefreshLanguage reads it to choose the status text.
        /// </summary>
        private bool isCancelling = false;
        public bool IsCancelling
        {
            get
            {
                return isCancelling;
            }
            set
            {
                isCancelling = value;
                OnPropertyChanged("IsCancelling");
            }
        }

        private ICommand inverterScanWindowOpenCommand = null;
        public ICommand InverterScanWindowOpenCommand
        {
            get
            {
                // This reset runs on every read of the property, including while a scan
                // cancellation is in progress.
                IsCancelling = false;
                if (inverterScanWindowOpenCommand == null)
                {
                    inverterScanWindowOpenCommand = new RelayCommand(
                        param =>
                        {
                            // One command toggles the scan: when idle it asks the view to open the
                            // scan window; while scanning it raises CancelEvent for whoever runs
                            // the scan.
                            if (!IsScanning)
                            {
                                OnOpenScanInverter();
                            }
                            else
                            {
                                IsCancelling = true;

                                StatusText = MultiMelriTro.Resources.MainWindow.Cancelling;

                                OnCancelScanInverters();
                            }
                        }
                    );
                }
                return inverterScanWindowOpenCommand;
            }
        }

        private ICommand activatedInvertersWindowOpenCommand = null;
        public ICommand ActivatedInvertersWindowOpenCommand
        {
            get
            {
                if (activatedInvertersWindowOpenCommand == null)
                {
                    activatedInvertersWindowOpenCommand = new RelayCommand(
                        param => OnOpenActivatedInverters()
                    );
                }

                return activatedInvertersWindowOpenCommand;
            }
        }

        private ICommand addInverterWindowOpenCommand = null;
        public ICommand AddInverterWindowOpenCommand
        {
            get
            {
                if (addInverterWindowOpenCommand == null)
                {
                    addInverterWindowOpenCommand = new RelayCommand(
                        param => OnOpenAddInverter()
                    );
                }

                return addInverterWindowOpenCommand;
            }
        }

        private ICommand saveImportedParametersCommand = null;
        public ICommand SaveImportedParametersCommand
        {
            get
            {
                if (saveImportedParametersCommand == null)
                {
                    // The second lambda is the can-execute predicate, so the button's enabled
                    // state follows CanExecuteSaveCommand.
                    saveImportedParametersCommand = new RelayCommand(
                                                        c => ExecuteSaveCommand(),
                                                        c => this.CanExecuteSaveCommand
                                                    );
                }
                return saveImportedParametersCommand;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the save command can execute or not.
        /// </summary>
        private bool CanExecuteSaveCommand
        {
            get
            {
                // IsSaving is not part of this check, so the command stays enabled during a run
                // and acts as the cancel action. Example: import succeeded, grid management
                // checked, one activated inverter and no pending cancel gives true; unchecking
                // both boxes gives false.
                return ImportViewModel.ImportFileSucceeded && (GridManagementChecked || CountrySettingsChecked)
                       && this.InvertersList.Any(i => i.IsActivated) && !this.SavingCancelling;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add inverter window is the one
        /// which asked for the scan or not.
        /// </summary>
        public bool IsScanFromAddInverter
        {
            // Only stored and announced here; no logic in this class reads it.
            get { return isScanFromAddInverter; }
            set
            {
                isScanFromAddInverter = value;
                OnPropertyChanged("IsScanFromAddInverter");
            }
        }

        private bool isScanFromAddInverter = false;

        #endregion

        #region Constructors

        public MainViewModel()
        {
            // Both language objects come from the same saved culture tag, so they agree at startup
            // just as RefreshLanguage keeps them in step later.
            XmlLanguage = XmlLanguage.GetLanguage(Properties.Settings.Default.CurrentLanguage);
            CultureLanguage = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.CurrentLanguage);

            ImportViewModel = new ImportSettingsViewModel();

            // In master mode the title is the product name, a space and "M"; otherwise it is the
            // product name alone.
            if (GlobalSettings.IsMasterModeOn)
            {
                this.ApplicationName = string.Format("{0} {1}", AssemblyInformation.ProductName, "M");
            }
            else
            {
                this.ApplicationName = AssemblyInformation.ProductName;
            }

            // An empty status means RefreshLanguage leaves the status bar untouched until
            // something sets a text.
            StatusText = string.Empty;

            Logger.Info("Start application here !!!");
        }

        #endregion

        #region Events

        /// <summary>
        /// CancelEvent asks the scanning side to stop; the ViewEvent events ask the view to open
        /// the matching windows.
        /// </summary>
        public delegate void CancelEventHandler(object sender, EventArgs args);

        public event CancelEventHandler CancelEvent;

        public event ViewEvent OpenLanguageSelectionWindow;

        public event ViewEvent OpenScanInverterWindow;

        public event ViewEvent OpenAddInverterWindow;

        public event ViewEvent OpenActivatedInvertersWindow;

        #endregion

        #region Methods

        private void CloseApplication()
        {
            this.OnCloseView();
        }

        protected void OnOpenPreferencesSettings()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null invocation; the other raise methods do the same.
            ViewEvent handler = this.OpenLanguageSelectionWindow;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void OnOpenScanInverter()
        {
            ViewEvent handler = this.OpenScanInverterWindow;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void OnCancelScanInverters()
        {
            CancelEventHandler handler = this.CancelEvent;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void OnOpenActivatedInverters()
        {
            ViewEvent handler = this.OpenActivatedInvertersWindow;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void OnOpenAddInverter()
        {
            ViewEvent handler = this.OpenAddInverterWindow;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Executes a saving or canceling operation
        /// </summary>
        private void ExecuteSaveCommand()
        {
            // While saving, the user must confirm with Yes before the run is cancelled; any other
            // answer leaves the run going.
            if (this.IsSaving)
            {
                RequestMessageBoxEventArgs argsMessageBox = new RequestMessageBoxEventArgs(Resources.Messages.ConfirmationNeededMessage, AssemblyInformation.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                OnRequestMessageBox(argsMessageBox);

                if (argsMessageBox.Result == MessageBoxResult.Yes)
                {
                    CancelSave();
                }
            }
            else
            {
                ExecuteSave();
            }
        }

        /// <summary>
        /// Executes the save command.
        /// </summary>
        private void ExecuteSave()
        {
            // Status flags are set before any task starts, so the UI already shows the saving
            // state when the first continuation runs.
            IsSaving = true;
            StatusText = Resources.MainWindow.Saving;

            // A snapshot of activated inverters; the tasks started below come from this list,
            // while continuations query the live InvertersList.
            List<InverterViewModel> invertersToSave = InvertersList.Where(inv => inv.IsActivated).ToList();

            // Each run gets its own source, so a cancelled previous run does not cancel the new
            // one.
            cancelTokenSource = new CancellationTokenSource();
            CancelToken = cancelTokenSource.Token;

            // Every inverter is marked before any task starts so that continuations can find the
            // ones still waiting.
            foreach (InverterViewModel inverter in invertersToSave)
            {
                inverter.SaveStatus = SaveState.TO_BE_SAVED;
            }

            // Starts up to the configured number of parallel saves. Example: setting 3 with 5
            // activated inverters starts inverters 0 to 2; the remaining two start one by one as
            // earlier tasks finish.
            for (int i = 0; i < Settings.Default.NrOfInvertersToImport; i++)
            {
                // Stops when there are fewer inverters than the setting: with 2 inverters and
                // setting 3, i = 2 exceeds the last index 1 and the loop ends.
                if (i > (invertersToSave.Count() - 1))
                {
                    break;
                }

                InverterViewModel currentInverter = invertersToSave[i];
                StartNewSavingTask(currentInverter);
            }
        }

        /// <summary>
        /// Cancels the save process.
        /// </summary>
        private void CancelSave()
        {
            // Only requests the cancel; running tasks notice it at their next token check, and the
            // UI reset happens in OneSavingTaskFinished.
            SavingCancelling = true;
            StatusText = MultiMelriTro.Resources.MainWindow.Cancelling;

            if (cancelTokenSource != null)
            {
                cancelTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Performs the actions needed when one saving task is finished.
        /// </summary>
        /// <param name="state">The state transmitted after the task is finished.</param>
        private void OneSavingTaskFinished(object state)
        {
            // The parameter receives the finished task. Each task that finishes after a cancel
            // posts its own reset and message to the UI thread.
            if (CancelToken.IsCancellationRequested)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    (Action)(() =>
                {
                    IsSaving = false;
                    SavingCancelling = false;
                    StatusText = Resources.MainWindow.SaveCancelled;

                    Logger.Debug("Saving process was cancelled.");

                    OnRequestMessageBox(
                        new RequestMessageBoxEventArgs(
                            Resources.MainWindow.SaveCancelled,
                            AssemblyInformation.ProductName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information));
                }));
            }
            else
            {
                CancelToken.ThrowIfCancellationRequested();

                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // This runs on the dispatcher, so callbacks are handled one at a time, and
                    // StartNewSavingTask sets SAVING before returning; two continuations therefore
                    // never take the same inverter. The next inverter is the first waiting one in
                    // list order.
                    InverterViewModel TO_BE_SAVEDInverter =
                        InvertersList.FirstOrDefault(i => i.SaveStatus == SaveState.TO_BE_SAVED && i.IsActivated);

                    if (TO_BE_SAVEDInverter != null)
                    {
                        // A cancel may arrive between the task ending and this dispatcher
                        // callback; returning here stops the chain before a new inverter is taken.
                        if (CancelToken.IsCancellationRequested)
                        {
                            IsSaving = false;
                            SavingCancelling = false;
                            StatusText = Resources.MainWindow.SaveCancelled;
                            return;
                        }

                        StartNewSavingTask(TO_BE_SAVEDInverter);
                    }
                    else
                    {
                        // The run ends only when no activated inverter is waiting or saving, so
                        // the last task to finish reports completion; the isSaving check keeps
                        // later callbacks from repeating the message.
                        if (!InvertersList.Where(e => e.IsActivated).Any(e => e.SaveStatus == SaveState.TO_BE_SAVED ||
                                                                                 e.SaveStatus == SaveState.SAVING) && this.isSaving)
                        {
                            IsSaving = false;
                            StatusText = Resources.MainWindow.SaveFinished;

                            OnRequestMessageBox(
                                new RequestMessageBoxEventArgs(
                                Resources.MainWindow.SaveFinished,
                                AssemblyInformation.ProductName,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk));
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Starts a new saving task for the given inverter.
        /// </summary>
        /// <param name="inverterVM">The inverter that needs saving.</param>
        private void StartNewSavingTask(InverterViewModel inverterVM)

        {
            // Set on the calling thread before the task starts, so continuations and the delete
            // command see the inverter as busy immediately.
            inverterVM.SaveStatus = SaveState.SAVING;

            // Because the token is passed here, a task whose token is already cancelled when
            // scheduled does not run its body, though its continuation still runs.
            task = Task.Factory.StartNew(
                () =>
                {
                    // Set the culture and UI culture on the new thread.
                    Thread.CurrentThread.CurrentCulture = CultureLanguage;
                    Thread.CurrentThread.CurrentUICulture = cultureLanguage;

                    try
                    {
                        CancelToken.ThrowIfCancellationRequested();

                        SaveParametersToInverter(inverterVM);

                        // We might have missed the cancellation, so
                        //we need to ensure that this task doesn't
                        //just end (and finish the next tasks).
                        CancelToken.ThrowIfCancellationRequested();
                    }
                    catch (OperationCanceledException e)
                    {
                        // RefreshLanguage later rebuilds this text from the SAVE_CANCELLED state.
                        inverterVM.SaveStatus = SaveState.SAVE_CANCELLED;
                        inverterVM.DisplayError = Resources.Messages.SaveCancelled;

                        Logger.InfoFormat("ExecuteShortAsync: {0} at {1}", e.Message, DateTime.Now);
                    }
                    catch (SavingException e)
                    {
                        // Each failure reason maps to its own state; RefreshLanguage switches on
                        // these same states to re-localize texts, so both mappings must change
                        // together.
                        switch (e.Reason)
                        {
                            case SaveFailReason.WriteAccessError:
                                inverterVM.SaveStatus = SaveState.NOT_SAVED_WRITE_ACCESS_ERROR;
                                inverterVM.DisplayError = MultiMelriTro.Resources.Messages.ConnectionLostWhileSaving;
                                break;
                            case SaveFailReason.ParameterError:
                                inverterVM.SaveStatus = SaveState.NOT_SAVED_ERROR;

                                string buildFaults = string.Empty;
                                foreach (ParameterID id in inverterVM.Faults)
                                {
                                    // Each fault adds " [Pnu,Index] ", for example " [12,0] "; at
                                    // save time the list has no line breaks.
                                    buildFaults += string.Format(" [{0},{1}] ", id.Pnu, id.Index);
                                }

                                inverterVM.DisplayError = String.Format(Resources.Messages.ParametersNotSaved, buildFaults);
                                break;
                            case SaveFailReason.PasswordFailed:
                                inverterVM.SaveStatus = SaveState.NOT_SAVED_PASSWORD_ERROR;
                                inverterVM.DisplayError = MultiMelriTro.Resources.Messages.PasswordFailed;
                                break;
                            // Unknown reasons set an error state but leave DisplayError as it was.
                            default:
                                inverterVM.SaveStatus = SaveState.NOT_SAVED_ERROR;
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any other exception leaves DisplayError unchanged, so RefreshLanguage
                        // rebuilds a text for this row only if it already shows one.
                        inverterVM.SaveStatus = SaveState.NOT_SAVED_ERROR;

                        Logger.Error("Saving parameters to inverter failed.", e);
                    }
                },
                cancelToken,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default);

            // The continuation has no options, so it runs whether the task ran to completion,
            // faulted or was cancelled, keeping the chain of saves moving.
            task.ContinueWith(new Action<Task>(OneSavingTaskFinished));
        }

        /// <summary>
        /// Determines whether the given firmware version is considered as a
        /// new version, or not.
        /// </summary>
        /// <param name="srFirmwareVersion">The acquired firmware version string.</param>
        /// <returns>True, if the given firmware acquired is considered to be new, false otherwise.</returns>
        private bool IsNewFirmware(string srFirmwareVersion)
        {
            // Only the two listed major types can count as new; the version must be strictly
            // greater than the reference, so an equal version returns false.
            SrFirmwareVersion firmwareVersion = SrFirmwareVersion.GetFirmwareVersionFromSrString(srFirmwareVersion);

            if (firmwareVersion.SrTypeMajor == InverterConstants.TwoHundredFirmwareType)
            {
                return (((FirmwareVersion)firmwareVersion).CompareTo(FirmwareVersion.SelfTestEnabledFirmwareVersion) > 0);
            }
            else if (firmwareVersion.SrTypeMajor == InverterConstants.TwoHundredThirtyFirmwareType)
            {
                return (((FirmwareVersion)firmwareVersion).CompareTo(InverterConstants.SecondSupportedDeviceFirmwareVersion) > 0);
            }

            // All other cases mustn't be considered new firmware.
            return false;
        }

        /// <summary>
        /// Saves the parameters to the given inverter.
        /// </summary>
        /// <param name="inverterVM">The inverter to save parameters to.</param>
        private void SaveParametersToInverter(InverterViewModel inverterVM)
        {
            // The token is checked between each blocking step so a cancel stops the save before
            // the next activation, connection or write step.
            CancelToken.ThrowIfCancellationRequested();

            // Activation is re-read from storage at save time; an inverter no longer activated
            // gets IsActivated false and drops out of the continuation queries, which filter on
            // it.
            inverterVM.IsActivated = ActivationManager.IsInverterActivated(
                inverterVM.Serial,
                inverterVM.Type,
                ActivationStorageFullPath);

            if (inverterVM.IsActivated)
            {
                CancelToken.ThrowIfCancellationRequested();

                // The USS address is fixed at zero, and UseUssProtocol is true only when the port
                // equals the value shown; every other port leaves it false.
                EthernetConnectionSettings parameters = new EthernetConnectionSettings
                {
                    IpAddress = inverterVM.IP,
                    Port = inverterVM.Port,
                    UssAddress = 0x00,
                    UseUssProtocol = (inverterVM.Port == 21062)
                };

                CancelToken.ThrowIfCancellationRequested();

                Device device = InverterConnectionManager.GetInverter(parameters);

                CancelToken.ThrowIfCancellationRequested();

                bool isConnected = device.Connect(false);

                // The importer takes the checkbox states as they are when this inverter's save
                // starts.
                IImportParameters importParamS = new ParameterImporter(device)
                {
                    CanSaveCountrySettings = this.CountrySettingsChecked,
                    CanSaveGridManagement = this.GridManagementChecked
                };

                if (isConnected)
                {
                    // All imported parameter values are written in one call; the firmware check
                    // and the token are passed so the writer can adapt to the firmware and stop on
                    // cancel.
                    importParamS.WriteParametersList(
                                ImportViewModel.Parameters.GetAllParameterValues(),
                                IsNewFirmware(inverterVM.FirmwareVersion),
                                CancelToken);

                    // Faults are copied before the error check so the ParameterError message built
                    // in the catch can list them.
                    inverterVM.Faults = importParamS.Faults;

                    if (importParamS.HasImportError)
                    {
                        // Caught by the SavingException handler in StartNewSavingTask, which sets
                        // NOT_SAVED_ERROR and formats the fault list.
                        throw new SavingException(SaveFailReason.ParameterError, string.Empty, string.Empty);
                    }
                    else
                    {
                        inverterVM.SaveStatus = SaveState.SAVED;
                        device.Disconnect();
                    }
                }
                else
                {
                    // A failed connection is recorded as a status and does not throw, so the task
                    // ends normally and the chain continues.
                    inverterVM.SaveStatus = SaveState.NOT_SAVED_NO_CONN;
                    inverterVM.DisplayError = Resources.Messages.InverterNotConnected;

                    Logger.InfoFormat("The connection could not be established for inverter with serial {0} and type {1}",
                                    inverterVM.Serial,
                                    inverterVM.Type);
                }
            }
            else
            {
                // Non-activated inverters are reported per row instead of failing the whole run.
                inverterVM.SaveStatus = SaveState.NOT_SAVED_NOT_ACTIVATED;
                inverterVM.DisplayError = Resources.Messages.InverterNotActivated;

                Logger.InfoFormat("The inverter with serial {0} and type {1} is not activated. Parameters could not be saved.",
                                inverterVM.Serial,
                                inverterVM.Type);
            }
        }

        /// <summary>
        /// Adds in the list of inverters the one that was found while scanning.
        /// </summary>
        /// <param name="sender">The "event sender".</param>
        /// <param name="args"></param>
        public void AddInverterWithSuccess(object sender, IpScannedEventArgs args)
        {
            // Serial, type and firmware come from the scan result; the as casts mean the
            // connection details are expected to be Ethernet settings.
            InverterViewModel inverterToAdd = new InverterViewModel(args.InverterInfo.Serial, args.InverterInfo.InverterType);
            inverterToAdd.IP = (args.ConnectionDetails as EthernetConnectionSettings).IpAddress;
            inverterToAdd.Port = (args.ConnectionDetails as EthernetConnectionSettings).Port;
            // Activation is looked up when the inverter is added; SaveParametersToInverter checks
            // it again at save time.
            inverterToAdd.IsActivated = ActivationManager.IsInverterActivated(
                                                    args.InverterInfo.Serial,
                                                    args.InverterInfo.InverterType,
                                                    ActivationStorageFullPath);
            inverterToAdd.FirmwareVersion = args.InverterInfo.FirmwareVersion;

            // check if a device with same ip address already exists in list, remove it and add new device
            if (InvertersList.FirstOrDefault(e => e.IP.Equals(inverterToAdd.IP)) != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    InvertersList.Remove(InvertersList.FirstOrDefault(e => e.IP.Equals(inverterToAdd.IP)));
                }), System.Windows.Threading.DispatcherPriority.Send);
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                InvertersList.Add(inverterToAdd);
            }), System.Windows.Threading.DispatcherPriority.Send);
        }

        /// <summary>
        /// Adds the not found inverter to the list of not found inverters
        /// in order for the user to be able to see them.
        /// </summary>
        /// <param name="sender">The "event sender".</param>
        /// <param name="args">Connection settings</param>
        public void IpScannedFailed(object sender, IpScannedEventArgs args)
        {
            // Check whether the inverter (X.X.X.888) was not actually found.
            if (args.ConnectionDetails != null)
            {
                // Requires StartScan to have created the list first.
                this.NotFoundInverters.Add(args.ConnectionDetails);
            }
        }

        /// <summary>
        /// Starts a new thread for asynchronously scanning IP addresses
        /// in order to have a responsive interface (avoids freeze).
        /// </summary>
        /// <param name="sender">The "event sender".</param>
        /// <param name="args"></param>
        public void StartScan(object sender, EventArgs args)
        {
            // Runs on the calling thread, so its culture is set before localized status text is
            // read; the not-found list is reset for the new scan.
            Thread.CurrentThread.CurrentCulture = this.CultureLanguage;
            Thread.CurrentThread.CurrentUICulture = this.CultureLanguage;
            this.NotFoundInverters = new List<ConnectionSettingsBase>();

            StatusText = Resources.Default.ScanInProgressStatus;
            IsScanning = true;
        }

        /// <summary>
        /// In the end of the scanning process this method will be
        /// called and it will check if any inverter was not found and update the status bar
        /// informing the user the scan ended.
        /// </summary>
        /// <param name="sender">The "event sender".</param>
        /// <param name="args"></param>
        public void FinishScanInverters(object sender, EventArgs args)
        {
            Thread.CurrentThread.CurrentCulture = this.CultureLanguage;
            Thread.CurrentThread.CurrentUICulture = this.CultureLanguage;

            StatusText = Resources.Default.ScanFinishedStatus;
            IsScanning = false;
            IsCancelling = false;

            // The dialog is shown only when exactly one address was not found; with zero or two or
            // more, only the status bar changes.
            if (this.NotFoundInverters.Count == 1)
            {
                OnRequestMessageBox(
                        new RequestMessageBoxEventArgs(
                            Resources.Messages.InverterNotFoundMessage,
                            AssemblyInformation.ProductName,
                            MessageBoxButton.OK,
                            MessageBoxImage.Asterisk));
            }
        }

        /// <summary>
        /// This method is called when the UI language changes (user action, either explicit or implicit).
        /// </summary>
        public void RefreshLanguage()
        {
            // Changing the language rebuilds both language objects from the saved setting and then
            // re-localizes texts that are already shown.
            Logger.Info("RefreshLanguage entered");
            XmlLanguage = XmlLanguage.GetLanguage(Properties.Settings.Default.CurrentLanguage);

            CultureInfo language = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.CurrentLanguage);
            CultureLanguage = language;

            // Update the Status bar texts.
            if (!string.IsNullOrEmpty(StatusText))
            {
                if (IsScanning && !IsCancelling)
                {
                    StatusText = Resources.Default.ScanInProgressStatus;
                }
                else if (IsScanning && IsCancelling)
                {
                    StatusText = MultiMelriTro.Resources.MainWindow.Cancelling;
                }
                else
                {
                    StatusText = Resources.Default.ScanFinishedStatus;
                }
            }

            // Update the inverters store errors
            foreach (InverterViewModel inverter in InvertersList)
            {
                // Only rows already showing an error are rewritten, using the stored SaveState to
                // pick the message in the new language.
                if (!string.IsNullOrEmpty(inverter.DisplayError))
                {
                    switch (inverter.SaveStatus)
                    {
                        case SaveState.SAVE_CANCELLED:
                            inverter.DisplayError = Resources.Messages.SaveCancelled;
                            break;
                        case SaveState.NOT_SAVED_NO_CONN:
                            inverter.DisplayError = Resources.Messages.InverterNotConnected;
                            break;
                        case SaveState.NOT_SAVED_NOT_ACTIVATED:
                            inverter.DisplayError = Resources.Messages.InverterNotActivated;
                            break;
                        case SaveState.NOT_SAVED_WRITE_ACCESS_ERROR:
                            inverter.DisplayError = Resources.Messages.ConnectionLostWhileSaving;
                            break;
                        case SaveState.NOT_SAVED_ERROR:
                            // Unlike the save-time text, faults here are broken into lines of six.
                            // Example: eight faults give a newline, six entries, a newline and two
                            // entries.
                            string buildFaults = string.Empty;
                            int line = 0;
                            foreach (ParameterID id in inverter.Faults)
                            {
                                if (line % 6 == 0)
                                {
                                    buildFaults += Environment.NewLine;
                                }

                                buildFaults += string.Format(" [{0},{1}] ", id.Pnu, id.Index);
                                line++;
                            }
                            inverter.DisplayError = String.Format(Resources.Messages.ParametersNotSaved, buildFaults);
                            break;
                        case SaveState.NOT_SAVED_PASSWORD_ERROR:
                            inverter.DisplayError = MultiMelriTro.Resources.Messages.PasswordFailed;
                            break;
                    }
                }
            }
            Logger.Info("RefreshLanguage exited");
        }

        /// <summary>
        /// Each imported table row gives a serial in column 0 and a type in column 1; matching list
        /// rows re-read activation from storage instead of trusting the row.
        /// </summary>
        public void UpdateInvertersListIsActivatedProperty(List<DataTable> importedInverters)
        {
            // Update the isActivated property of all the inverters that exist in the inverters list link with the view.
            foreach (DataTable inverter in importedInverters)
            {
                foreach (DataRow row in inverter.Rows)
                {
                    InverterViewModel viewInverter =
                        this.InvertersList.FirstOrDefault(i => i.Serial.Equals(row.ItemArray[0])
                                                            && i.Type.Equals(row.ItemArray[1]));

                    if (viewInverter != null)
                    {
                        viewInverter.IsActivated = ActivationManager.IsInverterActivated(
                                                                                        viewInverter.Serial,
                                                                                        viewInverter.Type,
                                                                                        ActivationStorageFullPath);
                    }
                }
            }
        }

        #endregion
    }
}
