#region Using Directives

using ALTEVEL.Constants;
using Business;
using Business.Constants;
using Business.Entities;
using Business.Enums;
using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Business.Managers;

#endregion

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// ViewModel to display and change the portal settings of an inverter.
    /// </summary>
    public class PortalViewModel : SavingViewModel
    {
        #region Fields
        private ICommand resetGakDataDate;
        private ICommand resetErrorDate;
        private ICommand resetDataDate;
        private ICommand sendTestFunctionCommand;
        private ICommand sendConfiguration;
        private ICommand refresh;
        private string portalName;

        private bool areSCBsAvailable;
        private SendConfigurationViewModel sendConfigurationVM;

        private string lastSentData;
        private string lastSentError;
        private string lastSentGakData;

        private DateTime sendDateData;
        private DateTime sendDateError;
        private DateTime sendDateGakData;

        private ByteParameterAdapter sendDataActiveParameter;

        private CultureInfo cultureI = new CultureInfo("en");

        private bool isDateDataInCorrectFormat = true;
        private bool isDateErrorInCorrectFormat = true;
        private bool isDateGakInCorrectFormat = true;

        #endregion Fields
        /// <summary>
        /// Initializes a new instance of the <see cref="PortalViewModel"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public PortalViewModel(Connection connection)
            : base(connection)
        {
        }
        #region Properties
        /// <summary>
        /// Gets the reset GAK data date command.
        /// </summary>
        /// <value>
        /// The reset GAK data date command.
        /// </value>
        public ICommand ResetGakDataDate
        {
            get
            {
                if (resetGakDataDate == null)
                    resetGakDataDate = new RelayCommand(param => ResetGAKDataDateFunction());
                return resetGakDataDate;
            }
        }
        /// <summary>
        /// Gets the reset error date command.
        /// </summary>
        /// <value>
        /// The reset error date command.
        /// </value>
        public ICommand ResetErrorDate
        {
            get
            {
                if (resetErrorDate == null)
                    resetErrorDate = new RelayCommand(param => ResetErrorDateFunction());
                return resetErrorDate;
            }
        }
        /// <summary>
        /// Gets the reset data date command.
        /// </summary>
        /// <value>
        /// The reset data date command.
        /// </value>
        public ICommand ResetDataDate
        {
            get
            {
                if (resetDataDate == null)
                    resetDataDate = new RelayCommand(param => ResetDataDateFunction());
                return resetDataDate;
            }
        }
        /// <summary>
        /// Gets the send test function command.
        /// </summary>
        /// <value>
        /// The send test function command.
        /// </value>
        public ICommand SendTestFunctionCommand
        {
            get
            {
                if (sendTestFunctionCommand == null)
                    sendTestFunctionCommand = new RelayCommand(param => SendTestFunction());
                return sendTestFunctionCommand;
            }
        }
        /// <summary>
        /// Gets the send configuration.
        /// </summary>
        /// <value>
        /// The send configuration.
        /// </value>
        public ICommand SendConfiguration {
            get
            {
                if (sendConfiguration == null)
                    sendConfiguration = new RelayCommand(param => SendConfigurationFunction());
                return sendConfiguration;
            }
        }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        /// <value>
        /// The refresh command.
        /// </value>
        public ICommand Refresh
        {
            get
            {
                if (refresh == null)
                    refresh = new RelayCommand(param => RefreshFunction());
                return refresh;
            }
        }

        /// <summary>
        /// Gets or sets the cultureI.
        /// </summary>
        /// <value>
        /// The cultureI.
        /// </value>
        public CultureInfo CultureI
        {
            get
            {
                return cultureI;
            }
            set
            {
                cultureI = value;
                RaisePropertyChanged("CultureI");
            }
        }

        /// <summary>
        /// Gets or sets the name of the portal.
        /// </summary>
        /// <value>
        /// The name of the portal.
        /// </value>
        public string PortalName
        {
            get
            {
                return portalName;
            }
            set
            {
                portalName = value;
                RaisePropertyChanged("PortalName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [are SC Bs available].
        /// </summary>
        /// <value>
        /// <c>true</c> if [are SC Bs available]; otherwise, <c>false</c>.
        /// </value>
        public bool AreSCBsAvailable
        {
            get
            {
                return areSCBsAvailable;
            }
            set
            {
                areSCBsAvailable = value;
                RaisePropertyChanged("AreSCBsAvailable");
            }
        }

        /// <summary>
        /// Gets or sets the send configuration vm.
        /// </summary>
        /// <value>
        /// The send configuration vm.
        /// </value>
        public SendConfigurationViewModel SendConfigurationVM
        {
            get
            {
                return sendConfigurationVM;
            }
            set
            {
                sendConfigurationVM = value;
                RaisePropertyChanged("SendConfigurationVM");
            }
        }

        /// <summary>
        /// Gets or sets the last sent data.
        /// </summary>
        /// <value>
        /// The last sent data.
        /// </value>
        public string LastSentData
        {
            get
            {
                return lastSentData;
            }
            private set
            {
                lastSentData = value;
                RaisePropertyChanged("LastSentData");
            }
        }

        /// <summary>
        /// Gets or sets the last sent error.
        /// </summary>
        /// <value>
        /// The last sent error.
        /// </value>
        public string LastSentError
        {
            get
            {
                return lastSentError;
            }
            private set
            {
                lastSentError = value;
                RaisePropertyChanged("LastSentError");
            }
        }

        /// <summary>
        /// Gets or sets the last sent GAK data.
        /// </summary>
        /// <value>
        /// The last sent GAK data.
        /// </value>
        public string LastSentGakData
        {
            get { return lastSentGakData; }
            set
            {
                lastSentGakData = value;
                RaisePropertyChanged("LastSentGakData");
            }
        }

        /// <summary>
        /// Gets or sets the send date data.
        /// </summary>
        /// <value>
        /// The send date data.
        /// </value>
        public DateTime SendDateData
        {
            get { return sendDateData; }
            set
            {
                sendDateData = value;
                RaisePropertyChanged("SendDateData");
            }
        }

        /// <summary>
        /// Gets or sets the send date error.
        /// </summary>
        /// <value>
        /// The send date error.
        /// </value>
        public DateTime SendDateError
        {
            get { return sendDateError; }
            set
            {
                sendDateError = value;
                RaisePropertyChanged("SendDateError");
            }
        }

        /// <summary>
        /// Gets or sets the send date GAK data.
        /// </summary>
        /// <value>
        /// The send date GAK data.
        /// </value>
        public DateTime SendDateGakData
        {
            get { return sendDateGakData; }
            set
            {
                sendDateGakData = value;
                RaisePropertyChanged("SendDateGakData");
            }
        }

        /// <summary>
        /// Gets or sets the send data active parameter.
        /// </summary>
        /// <value>
        /// The send data active parameter.
        /// </value>
        public ByteParameterAdapter SendDataActiveParameter
        {
            get { return sendDataActiveParameter; }
            set
            {
                sendDataActiveParameter = value;
                RaisePropertyChanged("SendDataActiveParameter");
            }
        }

        #endregion Properties 

        #region Methods 
        /// <summary>
        /// Reads the initialize.
        /// </summary>
        protected override void ReadInitialize() {
            // Sets both cultures to CultureI before the base read, so dates read during
            // initialisation are parsed and formatted with it.
            Thread.CurrentThread.CurrentCulture = CultureI;
            Thread.CurrentThread.CurrentUICulture = CultureI;
            base.ReadInitialize();

            AreSCBsAvailable = FirmwareManager.IsParticipantScanAvailable;
            PortalName = "ALTEVEL SiteLink";

            // Replaced only after the first refresh setup, so later refreshes use the configured
            // application language.
            CultureI = new CultureInfo(Properties.Settings.Default.CurrentLanguage);

            RefreshFunctionProgress();
        }
        /// <summary>
        /// Reads the fill.
        /// </summary>
        protected override void ReadFill()
        {
            // SendConfigurationVM must already be set before ReadFill runs, or this subscription
            // fails.
            SendConfigurationVM.RequestPassword += SendConfigurationVM_RequestPassword;

            // Parameter 473, registered with ControlsList so the base class reads and saves it
            // along with the other controls.
            SendDataActiveParameter = new ByteParameterAdapter(473);
            ControlsList.Add(SendDataActiveParameter);
        }

        /// <summary>
        /// Called when [save view].
        /// </summary>
        /// <param name="callback">The callback.</param>
        protected override void OnSaveView(Action callback)
        {
            // The flags checked in the completion callback are set by SaveFunctionProgress, which
            // runs first inside the progress task.
            ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskSavingMessageText, SaveFunctionProgress,
                () =>
                    {
                        // When any date is out of range, the offending dates are reset to the
                        // minimum date and the user sees a message in place of the base save.
                        if (!isDateDataInCorrectFormat || !isDateErrorInCorrectFormat ||!isDateGakInCorrectFormat)
                        {
                            if (!isDateDataInCorrectFormat)
                            {
                                SendDateData = GlobalConfig.MinimmDate;
                            }
                            if (!isDateErrorInCorrectFormat)
                            {
                                SendDateError = GlobalConfig.MinimmDate;
                            }
                            if (AreSCBsAvailable)
                            {
                                if (!isDateGakInCorrectFormat)
                                {
                                    SendDateGakData = GlobalConfig.MinimmDate;
                                }
                            }
                            // This check uses the combiner-box flag and resets the combiner-box
                            // date.
                            if (!isDateGakInCorrectFormat)
                            {
                                SendDateGakData = GlobalConfig.MinimmDate;
                            }
                            
                            OnRequestMessageBox(new RequestMessageBoxEventArgs(Messages.NoChangesMadeMessageText, AssemblyInformation.CompanyName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                        }
                        else
                            base.OnSaveView(callback);
                    });
        }

        void SendConfigurationVM_RequestPassword(object sender, PasswordEventArgs e)
        {
            OnRequestPassword(e.Connection, e.Levels);
        }
        /// <summary>
        /// Sends the test function progress.
        /// </summary>
        private void SendTestFunctionProgress()
        {
            // Shows a success or failure box depending on the portal test result, titled with the
            // portal name.
            bool retVal = Connection.SendPortalTestFunction();
            if (retVal)
            {
                OnRequestMessageBox(new RequestMessageBoxEventArgs(Messages.SuccessfulTestMessageText, "ALTEVEL SiteLink", MessageBoxButton.OK, MessageBoxImage.Asterisk));
            }
            else
            {
                OnRequestMessageBox(new RequestMessageBoxEventArgs(Messages.NotSuccessfulTestMessageText, "ALTEVEL SiteLink", MessageBoxButton.OK, MessageBoxImage.Exclamation));
            }
        }
        /// <summary>
        /// Sends the test function.
        /// </summary>
        private void SendTestFunction()
        {
            ProgressViewModel.ExecuteProgressTask("Send portal test function", SendTestFunctionProgress, null);
        }
        /// <summary>
        /// Resets the data date function.
        /// </summary>
        private void ResetDataDateFunction()
        {
            SendDateData = GlobalConfig.MinimmDate;
        }

        private void ResetGAKDataDateFunction()
        {
            SendDateGakData = GlobalConfig.MinimmDate;
        }

        /// <summary>
        /// Resets the error date function.
        /// </summary>
        private void ResetErrorDateFunction()
        {
            SendDateError = GlobalConfig.MinimmDate;
        }

        private void SendConfigurationFunctionProgress()
        {
            // Passes a null callback, so the base save runs with nothing to call back on
            // completion.
            base.OnSaveView(null);
        }
        /// <summary>
        /// Sends the configuration function.
        /// </summary>
        private void SendConfigurationFunction()
        {
            // Busy stays true until FinishSendConfiguration runs as the completion callback of the
            // progress task.
            Busy = true;
            ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskSendConfigurationMessageText, SendConfigurationFunctionProgress, FinishSendConfiguration);

        }

        /// <summary>
        /// Finishes the send configuration.
        /// </summary>
        private void FinishSendConfiguration()
        {
           
                Busy = false;
        }

        /// <summary>
        /// Refreshes the function.
        /// </summary>
        private void RefreshFunction()
        {
            ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskRefreshingMessageText, RefreshFunctionProgress, null);
        }
        /// <summary>
        /// Refreshes the function progress.
        /// </summary>
        public void RefreshFunctionProgress()
        {
            // This can run on a progress-task thread, so the culture is set on that thread too.
            Thread.CurrentThread.CurrentCulture = CultureI;
            Thread.CurrentThread.CurrentUICulture = CultureI;

            try
            {
                SendDateData = Connection.GetLastDateData();
                SendDateError = Connection.GetLastDateError();
                if (AreSCBsAvailable)
                {
                    SendDateGakData = Connection.GetLastDateGAK();
                    LastSentGakData = SendDateGakData.ToString();
                }
                LastSentData = SendDateData.ToString();
                LastSentError = SendDateError.ToString();
            }
            catch (FormatException ex)

            {
                ef.Warn("RefreshFunctionProgress: Error occurred", ex);
                OnRequestMessageBox(new RequestMessageBoxEventArgs(StringManager.SafeFormat(PortalWindow.IncorrectDateFormatMessage, GlobalConfig.MinimmDate.ToString()), AssemblyInformation.CompanyName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
                SendDateData = GlobalConfig.MinimmDate;
                SendDateError = GlobalConfig.MinimmDate;
                if (AreSCBsAvailable)
                {
                    SendDateGakData = GlobalConfig.MinimmDate;
                    LastSentGakData = SendDateGakData.ToString();
                }
                LastSentData = SendDateData.ToString();
                LastSentError = SendDateError.ToString();
            }
        }
        /// <summary>
        /// Saves the function progress.
        /// </summary>
        private void SaveFunctionProgress()
        {
            // The flags are reset on every save, so an earlier invalid result does not block a
            // later valid one.
            isDateDataInCorrectFormat = true;
            isDateErrorInCorrectFormat = true;
            isDateGakInCorrectFormat = true;

            // When neither the data, the error nor (if available) the combiner-box date differs
            // from the device, nothing is written.
            if (SendDateData == Connection.GetLastDateData() && SendDateError == Connection.GetLastDateError() &&
                (!AreSCBsAvailable || SendDateGakData == Connection.GetLastDateGAK()))
            {
                IsDataSavedWithSpecialFunction = false;
            }
            else
            {
                IsDataSavedWithSpecialFunction = true;
                // Valid dates lie between the minimum date and now, both inclusive; the data and
                // error dates are written only if both are valid.
                if (DateTime.Compare(SendDateData, GlobalConfig.MinimmDate) >= 0 && DateTime.Compare(SendDateData, DateTime.Now) <= 0 &&
                    DateTime.Compare(SendDateError, GlobalConfig.MinimmDate) >= 0 && DateTime.Compare(SendDateError, DateTime.Now) <= 0)
                {
                    Connection.SetSendDataDate(SendDateData);
                    Connection.SetSendErrorDate(SendDateError);
                    if ( AreSCBsAvailable ) {
                        // A combiner-box date out of range is not written, while the data and
                        // error dates above already have been.
                        if ( DateTime.Compare(SendDateGakData, GlobalConfig.MinimmDate) >= 0 && DateTime.Compare(SendDateGakData, DateTime.Now) <= 0 )
                        {
                            Connection.SetSendGAKDataDate(SendDateGakData);
                        }
                        else
                        {
                            isDateGakInCorrectFormat = false;
                        }
                    }
                    else {
                        isDateGakInCorrectFormat = true;
                    }
                }
                else
                {
                    if (DateTime.Compare(SendDateData, GlobalConfig.MinimmDate) < 0 || DateTime.Compare(SendDateData, DateTime.Now) > 0)
                    {
                        isDateDataInCorrectFormat = false;
                    }
                    if (DateTime.Compare(SendDateError, GlobalConfig.MinimmDate) < 0 || DateTime.Compare(SendDateError, DateTime.Now) > 0)
                    {
                        isDateErrorInCorrectFormat = false;
                    }
                    // Neither date is written when either is out of range; the flags mark which
                    // one failed.
                    IsDataSavedWithSpecialFunction = false;
                }
            }
        }

        public void InitParameters()
        {
            // The send-configuration timer starts only after the parameters are read.
            ProgressViewModel.ExecuteProgressTask("Init parameters", ReadParameters, SendConfigurationVM.StartTimer);
        }
        #endregion Methods
    }
}
