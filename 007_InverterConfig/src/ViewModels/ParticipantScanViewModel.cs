using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using Business;
using Business.Constants;
using Business.Entities;
using Business.Enums;
using Business.Managers;
using Business.Passwords;
using ComDLL.Device.DeviceParameters;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// ViewModel for Participant Scan view
    /// </summary>
    public class ParticipantScanViewModel : SavingViewModel
    {
        #region Fields

        /// <summary>
        /// Scanning status text.
        /// </summary>
        private string scanningStatus;

        /// <summary>
        /// Number of SCBs found by the scan
        /// </summary>
        private int detectedSCBs;

        /// <summary>
        /// SCBs scaning message text.
        /// </summary>
        private string scanText;

        /// <summary>
        /// Timer for refresh SCBs scan proccess.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// The SCBs which have been found in the scan.
        /// </summary>
        private ObservableCollection<ParticipantScanSCBSection> sCBs = new ObservableCollection<ParticipantScanSCBSection>();

        /// <summary>
        /// The SCBs scanner process state list.
        /// </summary>
        private ObservableCollection<OutputScanPanelElement> scanProcessStateList = new ObservableCollection<OutputScanPanelElement>();

        /// <summary>
        /// Farst state of the SCBs scan process.
        /// </summary>
        private ScanState isScanning = ScanState.Idle;

        /// <summary>
        /// Check if the refresh timer is started.
        /// </summary>
        private bool isTimerStarted = false;

        /// <summary>
        /// The main state of the scan process that was reported last.
        /// </summary>
        private ParticipantScanUpdateState? currentState = null;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ParticipantScanViewModel class with the specified connection.
        /// </summary>
        /// <param name="connection">The inverter connection.</param>
        /// <param name="passwordService">The password service.</param>
        public ParticipantScanViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Nothing is read here because every timer tick already asks the inverter for the current
        /// scan state, so a separate read would only duplicate that request.
        /// </summary>
        public void ReadParameters()
        {
            /*The parameters are read everytime that the timer is rising , no need to read another time*/
            log.Info("There are no parameters to be read in this window!");
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// The SCBs found by the scan.
        /// </summary>
        public ObservableCollection<ParticipantScanSCBSection> SCBs
        {
            get
            {
                return sCBs;
            }
            set
            {
                sCBs = value;
                RaisePropertyChanged("SCBs");
            }
        }

        /// <summary>
        /// SCB scanning process updates.
        /// </summary>
        public ObservableCollection<OutputScanPanelElement> ScanProcessStateList
        {
            get
            {
                return scanProcessStateList;
            }
            set
            {
                scanProcessStateList = value;
                RaisePropertyChanged("ScanProcessStateList");
            }
        }

        /// <summary>
        /// Scan state.
        /// </summary>
        public ScanState IsScanning
        {
            get
            {
                return isScanning;
            }
            set
            {
                isScanning = value;
                RaisePropertyChanged("IsScanning");
            }
        }

        /// <summary>
        /// Scanning status text.
        /// </summary>
        public string ScanningStatus
        {
            get
            {
                return scanningStatus;
            }
            set
            {
                scanningStatus = value;
                RaisePropertyChanged("ScanningStatus");
            }
        }

        /// <summary>
        /// Number of SCBs found by the scan.
        /// </summary>
        public int DetectedSCBs
        {
            get
            {
                return detectedSCBs;
            }
            set
            {
                detectedSCBs = value;
                RaisePropertyChanged("DetectedSCBs");
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Starting or stopping SCBs detection scanning.
        /// </summary>
        private void StartStopScan()
        {
            // The one command both starts and stops the scan; any state other than Idle counts as
            // a running scan, so pressing it again stops the scan.
            if (IsScanning == ScanState.Idle)
            {
                StartScan();
            }
            else
            {
                StopScan();
            }
        }

        /// <summary>
        /// Each call makes a new worker, and nothing else holds a reference to it, so it cannot be
        /// cancelled later even when cancellation is switched on.
        /// </summary>
        private void BackgroundWorkerHelper(bool suportsCancelation, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = suportsCancelation;
            worker.WorkerReportsProgress = false;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Method called by Background Worker. Start the SCBs Detection Scan Process.
        /// </summary>
        private void StartSCBsScan(object sender, DoWorkEventArgs e)
        {
            // The service password is set before the start request, because the inverter rejects
            // the start when the password level is wrong (the IncorrectPasswordLevel reply).
            this.Connection.SetPasswordSP();
            e.Result = Connection.StartSCBsScanProcess();
        }

        /// <summary>
        /// Function called when there is a tick of the timer.
        /// </summary>
        private void dispatcherTimer_Tick(Object sender, System.EventArgs e)
        {
            // The timer is switched off while this tick is handled, so a slow service call cannot
            // overlap with the next tick; UpdateScanProcessData switches it back on only when a
            // reply could be parsed.
            timer.Enabled = false;

            /*The service is called and a string will be recived*/
            string scanResult = Connection.UpdateSCBsScanProcess();

            /*Trim quotes "  at the ending and beggining of the string*/
            scanResult = scanResult.TrimStart('\"');
            // The service returns the XML wrapped in double quotes, which must be stripped before
            // it can be deserialized.
            scanResult = scanResult.TrimEnd('\"');

            UpdateScanProcessData(scanResult);
        }

        /// <summary>
        /// Function called fater the first Web Service request.
        /// </summary>
        private void FinishStartScan(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs on the thread that called RunWorkerAsync, so list additions here need no
            // Dispatcher call, unlike the timer handlers.
            XmlSerializer serializer = new XmlSerializer(typeof(ParticipantScanStartResponse));
            ParticipantScanStartResponse response;
            // A null result means the start request returned nothing or failed; the scan is reset
            // to Idle without touching the timer, since it was never created.
            if (e.Error == null && e.Result != null)
            {
                string scanResult = e.Result.ToString();

                /*Trim quotes "  at the ending and beggining of the string*/
                scanResult = scanResult.TrimStart('\"');
                scanResult = scanResult.TrimEnd('\"');

                // A malformed reply resets the scan to Idle, like a missing result.
                using (TextReader reader = new StringReader(scanResult))
                {
                    /*Deserializing the xml file to object*/
                    //A response xml file must be availabe with the right content.
                    try
                    {
                        response = serializer.Deserialize(reader) as ParticipantScanStartResponse;
                    }
                    catch (InvalidOperationException ex)
                    {
                        log.Warn("The start reply of the SCBs scan could not be read.", ex);
                        response = null;
                        IsScanning = ScanState.Idle;
                        Busy = false;
                    }

                    if (response != null)
                    {
                        switch(response.Type)
                        {
                            case ParticipantScanResponseType.OK:
                                log.Info("The SCBs scan was started succesfully."); 
                                /*Begining of Scan*/
                                this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.ScanStarted, OutputScanPanelState.Info));
                                // A new timer is made on every successful start; StopScan unhooks
                                // the handler from the old one so ticks from an earlier scan no
                                // longer arrive.
                                timer = new System.Timers.Timer();
                                timer.Elapsed += new ElapsedEventHandler(dispatcherTimer_Tick);
                                timer.Interval = InverterConstants.UpdateInterval;
                                this.isTimerStarted = true;
                                timer.Start();
                                break;
                            case ParticipantScanResponseType.Error:
                                // Error codes for the start request are 0 = another scan is
                                // already running, 1 = service not ready, and every other value is
                                // treated as a wrong password level.
                                if (response.Code == 0) //OnlyOneSCBScanAtATime
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.ScanAlreadyRunning, OutputScanPanelState.Error));
                                    log.Info("Another SCBs scan is already in progress.");
                                }
                                else if (response.Code == 1) //ServiceInNotReady
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.InverterNotReadyMessage, OutputScanPanelState.Error));
                                    log.Info("The inverter is not ready to receive this command.");
                                }
                                else     //IncorrectPasswordLevel
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.IncorrectPasswordLevel, OutputScanPanelState.Error));
                                    log.Info("Cannot start scan because there is an incorrect password level set.");
                                }
                                // StopScan resets IsScanning and Busy so the command can start a
                                // new scan after a refused start.
                                StopScan();
                                break;
                        }
                    }
                }
            }
            else
            {
                IsScanning = ScanState.Idle;
                Busy = false;
            }
        }

        /// <summary>
        /// Function called fater a web service request. It processes the result and it shows a list of the SCBs detected by the inverter.
        /// </summary>
        /// <param name="result">Result of the web service request.</param>
        private void FinishScanProcess(string result)
        {
            // This handles the overview data fetched after the scan finished successfully. It runs
            // on the timer thread, so the SCBs property is replaced by a new collection rather
            // than changed item by item.
            XmlSerializer serializer = new XmlSerializer(typeof(ParticipantScanRefreshResponse));
            ParticipantScanRefreshResponse response;
            using (TextReader reader = new StringReader(result))
            {
                /*Deserializing the xml file to object*/
                response = serializer.Deserialize(reader) as ParticipantScanRefreshResponse;

                if (response != null)
                {
                    switch(response.Type)
                    {
                        case ParticipantScanResponseType.OK:
                            SCBs = new ObservableCollection<ParticipantScanSCBSection>(response.SCBs); //Finish the scan and shows the results to the user
                            // ScanningStatus is filled from scanText, which StartScan set, so this
                            // must never run before a scan has been started.
                            DetectedSCBs = SCBs.Count;
                            ScanningStatus = StringManager.SafeFormat(scanText, DetectedSCBs);
                            break;
                        // Error replies to the overview request are ignored, so the grid keeps
                        // whatever it showed before.
                        case ParticipantScanResponseType.Error:
                            /*0 = OnlySCBScanAtATime 
                                    1 = SCBScanWasNotStarted*/
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Function called after a web service request. It processes the data from the string and changes the view.
        /// </summary>
        /// <param name="result">Response of the web service request.</param>
        private void UpdateScanProcessData(string result)
        {
            //***** 1. Check if the service is ready to receive the next command
            //***** 2. Read current Scan Status (Main State + Sub State) and prepare next command
            //***** 3. If current Scan Status is different from the initial one -> Add new entry in the Panel
            //***** 4. If an error occured: End and Unsuccessfull End commands are allowed only 

            string xmlCheckResult = string.Empty;
            // This runs on a System.Timers thread, so every change to the bound
            // ScanProcessStateList below goes through the Application Dispatcher.
            XmlSerializer serializer = new XmlSerializer(typeof(ParticipantScanUpdateResponse));
            using (TextReader reader = new StringReader(result))
            {
                ParticipantScanUpdateResponse response = null;
                /*Deserializing the xml file to object*/
                try
                {
                    response = serializer.Deserialize(reader) as ParticipantScanUpdateResponse;
                }
                catch (InvalidOperationException ex)
                {
                    //Xml Parsing are running concurrently. It's trying to parse while the previous parsing is not finished yet.
                    response = new ParticipantScanUpdateResponse() { Code = 30000, Type = ParticipantScanResponseType.Error };
                    // This assumes the exception has an inner exception; a parse failure without
                    // one would throw a NullReferenceException here on the timer thread.
                    xmlCheckResult = ex.InnerException.Message;
                }

                // On a null reply the timer is not switched back on, so polling stops silently
                // while IsScanning still shows a running scan.
                if (response != null)
                {
                    /*New texts to log in the Panel*/
                    string newScanElementName = string.Empty;
                    log.InfoFormat("[SCB SCAN] Responsetype : {0}.  Mainstate: {1}. Substate: {2}. Code: {3}.", response.Type, response.MainState, response.SubState, response.Code);
                    switch (response.Type)
                    {
                        case ParticipantScanResponseType.OK:
                            // OK code 0 means a new scan finished and the results can be fetched;
                            // code 1 means the scan finished but there was no new scan since
                            // system start, so no data is fetched.
                            if (response.Code == 0)                 //ScanFinishedSuccesfully
                            {
                                log.Info("[SCB SCAN] Responsetype : OK. The scan finished succesfully");

                                /*Scan finished correctly*/
                                string scanData = Connection.GetParticipantOverviewData();

                                /*Trim quotes "  at the ending and beggining of the string*/
                                scanData = scanData.TrimStart('\"');
                                scanData = scanData.TrimEnd('\"');

                                FinishScanProcess(scanData); //Shows the data in the datagrid with the options

                                /*To not overwrite   Started   entries*/
                                UpdateOutputPanelLastCorrect();

                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        /*Message for the user*/
                                        requestService.RequestMessageBox(new RequestMessageBoxEventArgs(CANParticipant.ScanFinishedSuccesfully0, AssemblyInformation.CompanyName,
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
                                        this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.ScanFinishedSuccesfully0, OutputScanPanelState.Info));
                                        this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.SCBConfigurationSent, OutputScanPanelState.Info));
                                     }));
                            }
                            else if(response.Code == 1)            //ScanFinishedSuccesfullyNoNewScan
                            {
                                log.Info("[SCB SCAN] Responsetype : OK. The scan finished succesfully, no new scan since system start.");

                                /*To not overwrite   Started   entries*/
                                UpdateOutputPanelLastCorrect();

                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(CANParticipant.ScanFinishedSuccesfully1, OutputScanPanelState.Info));
                                }));
                            }
                            else
                            {
                                log.WarnFormat("[SCB SCAN] Responsetype : OK. UpdateScanProcessData returned response code {0}.", response.Code);
                            }

                            // Every OK reply ends the scan, whatever its code.
                            StopScan();
                            break;
                        case ParticipantScanResponseType.Run:
                            log.InfoFormat("[SCB SCAN] Responsetype : Run. Mainstate: {0}. Substate: {1}", response.MainState, response.SubState);
                            
                            /*
                              A normal antry is only written when a new scan step is in process
                              The other commands are responses of the service and it's not necessary to write them
                            */
                            newScanElementName = string.Empty;
                            // Run replies arrive on every tick; a panel entry is added only when
                            // the main state changes, so repeated ticks in the same step add
                            // nothing. currentState is null at start, so the first Run reply
                            // always adds an entry.
                            if (this.currentState != response.MainState)//CheckIfMainStateIsDifferent
                            {
                                // The previous step is marked done before the new step is added as
                                // Started, so at most one entry is in the Started state.
                                UpdateOutputPanelLastCorrect();
                                this.currentState = response.MainState;
                                switch (this.currentState)
                                {
                                    case ParticipantScanUpdateState.StateResetConfig:    //StateResetConfig
                                        newScanElementName = CANParticipant.StateResetConfig;
                                        break;
                                    case ParticipantScanUpdateState.StateWaitLSSScanDone:
                                        newScanElementName = CANParticipant.StateWaitLSSScanDone;
                                        break;
                                    case ParticipantScanUpdateState.StateWaitConfigDone:
                                        newScanElementName = CANParticipant.StateWaitConfigDone;
                                        break;
                                    case ParticipantScanUpdateState.StateInit:
                                        newScanElementName = CANParticipant.StateInit;
                                        break;
                                    case ParticipantScanUpdateState.StateReady:
                                        newScanElementName = CANParticipant.StateReady;
                                        break;
                                    case ParticipantScanUpdateState.StateSave:
                                        newScanElementName = CANParticipant.StateSave;
                                        break;
                                    case ParticipantScanUpdateState.StateNMTSend:
                                        newScanElementName = CANParticipant.StateNMTSend;
                                        break;
                                    case ParticipantScanUpdateState.StateSaveConfig:
                                        newScanElementName = CANParticipant.StateSaveConfig;
                                        break;
                                    case ParticipantScanUpdateState.StateStartMonitoring:
                                        newScanElementName = CANParticipant.StartMonitoring;
                                        break;
                                    default:
                                        log.WarnFormat("[SCB SCAN] Responsetype : Run. Unknown main state");
                                        break;
                                }
                            }
                            if (!string.IsNullOrEmpty(newScanElementName))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(newScanElementName, OutputScanPanelState.Started, response.MainState));
                                }));
                            }
                            break;
                        case ParticipantScanResponseType.Error: //Fatal error update Panel and send unsuccessfullEndngSequence
                            log.Info("[SCB SCAN] Responsetype : Error. Error while update scan process data. Main state: " + response.MainState + " Substate: "+ response.SubState);

                            /*To not overwrite   Started   entries*/
                            UpdateOutputPanelLastCorrect();

                            string errorName = string.Empty;
                            // Codes 0 to 10 come from the inverter; 30000 is the local parse
                            // failure set above. Any other code logs a warning and adds no panel
                            // entry, but the failure message box is still shown.
                            switch (response.Code)
                            {
                                case 0:
                                    errorName = CANParticipant.RunError0;
                                    break;
                                case 1:
                                    errorName = CANParticipant.RunError1;
                                    break;
                                case 2:
                                    errorName = CANParticipant.RunError2;
                                    break;
                                case 3:
                                    errorName = CANParticipant.RunError3;
                                    break;
                                case 4:
                                    errorName = CANParticipant.RunError4;
                                    break;
                                case 5:
                                    errorName = CANParticipant.RunError5;
                                    break;
                                case 6:
                                    errorName = CANParticipant.RunError6;
                                    break;
                                case 7:
                                    errorName = CANParticipant.RunError7;
                                    break;
                                case 8:
                                    errorName = CANParticipant.RunError8;
                                    break;
                                case 9:
                                    errorName = CANParticipant.RunError9;
                                    break;
                                case 10:
                                    errorName = CANParticipant.RunError10;
                                    break;
                                case 30000:
                                    errorName = CANParticipant.RunError11;
                                    break;
                                default:
                                    log.WarnFormat("[SCB SCAN] Responsetype : Error. Unknown response code");
                                    break;
                            }


                            if (!string.IsNullOrEmpty(errorName))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.ScanProcessStateList.Add(new OutputScanPanelElement(errorName, OutputScanPanelState.Error, response.MainState));
                                }));
                            }
                            
                            /*Message to the user*/

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    requestService.RequestMessageBox(new RequestMessageBoxEventArgs(CANParticipant.UnsuccessfullScanMessage,
                                        AssemblyInformation.CompanyName,
                                        MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
                                }));
                           
                            // StopScan switches the timer off, but the timer.Enabled line after
                            // this switch turns it back on; the handler is already unhooked by
                            // then, so further ticks do nothing.
                            StopScan();
                            break;
                        default:
                            log.WarnFormat("[SCB SCAN] Unknown response code {0}.", response.Type);
                            //Response code for the service is incorrect . Fatal error
                            break;
                    }
                    // Polling goes on only when a reply was parsed; for finished or failed scans
                    // StopScan has already unhooked the tick handler.
                    timer.Enabled = true;
                }
                else
                {
                    log.Info("[SCB SCAN] Response for 'UpdateScanProcessData' is empty.");
                }
            }
        }

        /*Upadating the state of the last message written in the Panel if is in progress to the new state*/
        private void UpdateOutputPanelLastCorrect()
        {
            // Only the most recent Started entry is changed, because it is the only one that can
            // still be in progress.
            OutputScanPanelElement lastInProgress = ScanProcessStateList.LastOrDefault(e => e.State == OutputScanPanelState.Started);
            if (lastInProgress != null)
            {
                lastInProgress.State = OutputScanPanelState.Info;
                // The entry is removed and added again so that it moves to the end of the list and
                // the bound view shows its new state.
                OutputScanPanelElement element = lastInProgress;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                 {
                    this.ScanProcessStateList.Remove(lastInProgress);
                    this.ScanProcessStateList.Add(element);
                 }));
            }
        }

        /// <summary>
        /// Return the State of the last message written in the Panel if it is types started
        /// </summary>
        private ParticipantScanUpdateState? GetLastUpdateStateOrNull()
        {
            OutputScanPanelElement lastInProgress = ScanProcessStateList.LastOrDefault(e => e.State == OutputScanPanelState.Started);
            if (lastInProgress != null)
            {
                return lastInProgress.InverterState;
            }
            return null;
        }

        /// <summary>
        /// Method called when the SCBs detection scan is stopped either because it has finished or because it has been stopped by the user
        /// </summary>
        private void StopScan()
        {
            // Busy is set on the UI thread because StopScan is called from the timer thread as
            // well as from the UI.
            IsScanning = ScanState.Idle;
            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.Busy = false;
                                }));
            // isTimerStarted is never reset, so after the first scan this branch runs on every
            // stop, including a refused start where no new timer was made.
            if (this.isTimerStarted)
            {
                log.Info("The refresh SCBs scan has been stoped by the user.");
                timer.Stop();
            }
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Elapsed -= new ElapsedEventHandler(dispatcherTimer_Tick);
            }

            UpdateOutputPanelLastCorrect();
        }

        /// <summary>
        /// Starts SCBs detection scanning.
        /// </summary>
        private void StartScan()
        {
            // The scan only starts after the user answers Yes; the window's message box handler
            // writes that answer into e.Result.
            RequestMessageBoxEventArgs e = new RequestMessageBoxEventArgs(InverterConfig.Resources.CANParticipant.ScanMessage,
                                    AssemblyInformation.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None);
            requestService.RequestMessageBox(e, this);
            scanText = CANParticipant.NumberSCBsFoundMessage;
            // "X" shows in place of the count until a scan is under way.
            ScanningStatus = StringManager.SafeFormat(scanText, "X");
            if (e.Result == MessageBoxResult.Yes)
            {
                DetectedSCBs = 0;
                IsScanning = ScanState.Started;
                // The worker is started before the list and state are cleared. This is safe only
                // because FinishStartScan runs on this same thread afterwards, so the clears
                // always come first.
                this.BackgroundWorkerHelper(true, StartSCBsScan, FinishStartScan);
                Busy = true;

                ScanningStatus = StringManager.SafeFormat(scanText, DetectedSCBs);
                currentState = null;
                ScanProcessStateList.Clear();
                SCBs.Clear();
            }
        }

        //Simulation of the data receive it from the inverter without Web Service
        private string SimulateReadData(string path)
        {
            try
            {
                // Reads a saved reply file, for testing without the web service; any failure gives
                // an empty string, which the XML parsers cannot read.
                string readData;
                StreamReader sr = new StreamReader(path, System.Text.Encoding.UTF8);
                readData = sr.ReadToEnd();
                sr.Close();
                return readData;
            }
            catch (FileNotFoundException fnfex)
            {
                log.Warn("SimulateReadData: Error occurred", fnfex);
                return string.Empty;
            }
            catch (Exception ex)
            {
                log.Warn("SimulateReadData: Error occurred", ex);
                return string.Empty;
            }
        }
        #endregion Private Methods

        #region Commands

        ICommand scanCommand;

        /// <summary>
        /// Command to scan SCB numbers in the Inverter
        /// </summary>
        public ICommand ScanCommand
        {
            get
            {
                if (scanCommand == null)
                {
                    scanCommand = new RelayCommand((param) => StartStopScan());
                }

                return scanCommand;
            }
        }
        #endregion Commands

        private void ShowIncorrectPasswordLevelMessage()
        {
            requestService.RequestMessageBox(new RequestMessageBoxEventArgs(CANParticipant.IncorrectPasswordLevel, AssemblyInformation.CompanyName, MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
        }
    }
}
