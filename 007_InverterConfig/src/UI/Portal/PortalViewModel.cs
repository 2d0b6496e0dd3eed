/*
 * Backs the portal gateway screen. It shows the dates up to which data, errors and, where the
 * device reports SCB scanning, GAK data were last sent, and it lets the user edit, reset and write
 * those dates back. ReadInitialize loads the dates from the Connection through
 * RefreshFunctionProgress, and the Refresh command repeats that load on a ProgressViewModel
 * worker. Saving runs SaveFunctionProgress on a worker, which compares the dates with the device
 * and writes them only when every checked date lies between GlobalConfig.MinimumDate and now. It
 * leaves flags that the completion callback in OnSaveView uses either to reset the bad dates or to
 * hand over to the base save. Sending the configuration and polling its status are delegated to
 * SendConfigurationVM, which must be assigned before InitParameters or Dispose is called.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Business;
using Business.Constants;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using Business.Extensions;
using InverterConfig.Resources;

namespace InverterConfig.UI.Portal
{
  public class PortalViewModel : SavingViewModel, IDisposable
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
    private SavingParameterAdapter sendDataActiveParameter;
    /// <summary>
    /// SaveFunctionProgress sets these flags on the worker thread, and the completion callback in
    /// OnSaveView reads them; true means the matching date passed its range check or was not
    /// checked.
    /// </summary>
    private bool isDateDataInCorrectFormat = true;
    private bool isDateErrorInCorrectFormat = true;
    private bool isDateGakInCorrectFormat = true;
    #endregion

    #region Constructor
    public PortalViewModel(Connection connection, PasswordService passwordService, DeviceCapabilities dc)
        : base(connection, passwordService)
    {
      // SCBScan decides whether the GAK date is read, compared, range-checked and written; when it
      // is false, SendDateGakData and LastSentGakData are left untouched.
      this.AreSCBsAvailable = dc.SCBScan;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Each command is created on the first read of its property and cached in its field, so every
    /// binding gets the same instance.
    /// </summary>
    public ICommand ResetGakDataDate { get { return resetGakDataDate ?? (resetGakDataDate = new RelayCommand(param => this.ResetGAKDataDateFunction())); } }

    public ICommand ResetErrorDate { get { return resetErrorDate ?? (resetErrorDate = new RelayCommand(param => this.ResetErrorDateFunction())); } }

    public ICommand ResetDataDate { get { return resetDataDate ?? (resetDataDate = new RelayCommand(param => this.ResetDataDateFunction())); } }
 
    public ICommand SendTestFunctionCommand { get { return sendTestFunctionCommand ?? (sendTestFunctionCommand = new RelayCommand(param => this.SendTestFunction())); } }

    public ICommand SendConfiguration { get { return sendConfiguration ?? (sendConfiguration = new RelayCommand(param => this.SendConfigurationFunction())); } }

    public ICommand Refresh { get { return refresh ?? (refresh = new RelayCommand(param => this.RefreshFunction())); } }

    public string PortalName
    {
      get { return this.portalName; }
      set
      {
        this.portalName = value;
        this.RaisePropertyChanged("PortalName");
      }
    }

    public bool AreSCBsAvailable
    {
      get { return this.areSCBsAvailable; }
      set
      {
        this.areSCBsAvailable = value;
        this.RaisePropertyChanged("AreSCBsAvailable");
      }
    }

    public SendConfigurationViewModel SendConfigurationVM
    {
      get { return this.sendConfigurationVM; }
      set
      {
        this.sendConfigurationVM = value;
        this.RaisePropertyChanged("SendConfigurationVM");
      }
    }

    public string LastSentData
    {
      get { return lastSentData; }
      private set
      {
        lastSentData = value;
        this.RaisePropertyChanged("LastSentData");
      }
    }

    public string LastSentError
    {
      get { return lastSentError; }
      private set
      {
        lastSentError = value;
        this.RaisePropertyChanged("LastSentError");
      }
    }

    public string LastSentGakData
    {
      get { return this.lastSentGakData; }
      set
      {
        this.lastSentGakData = value;
        this.RaisePropertyChanged("LastSentGakData");
      }
    }

    public DateTime SendDateData
    {
      get { return sendDateData; }
      set
      {
        // DateTime.MinValue and unchanged values are ignored and raise no change notification, so
        // a reset to DateTime.MinValue keeps the old date.
        if (sendDateData != value && value > DateTime.MinValue)
        {
          sendDateData = value;
          this.RaisePropertyChanged("SendDateData");
        }
      }
    }

    public DateTime SendDateError
    {
      get { return sendDateError; }
      set
      {
        if (sendDateError != value && value > DateTime.MinValue)
        {
          sendDateError = value;
          this.RaisePropertyChanged("SendDateError");
        }
      }
    }

    public DateTime SendDateGakData
    {
      get { return sendDateGakData; }
      set
      {
        // Unlike the data and error date setters, every value is stored and notified here,
        // including DateTime.MinValue and repeats.
        sendDateGakData = value;
        this.RaisePropertyChanged("SendDateGakData");
      }
    }

    public SavingParameterAdapter SendDataActiveParameter
    {
      get { return sendDataActiveParameter; }
      set
      {
        sendDataActiveParameter = value;
        this.RaisePropertyChanged("SendDataActiveParameter");
      }
    }
    #endregion

    #region Methods
    public void InitParameters()
    {
      // ReadParameters runs on a background worker, and once it completes,
      // SendConfigurationVM.StartTimer begins polling the send-configuration status.
      this.ProgressViewModel.ExecuteProgressTask("Init parameters", this.ReadParameters, SendConfigurationVM.StartTimer);
    }

    public void Dispose()
    {
      this.SendConfigurationVM.Dispose();
    }

    protected override void ReadInitialize()
    {
      base.ReadInitialize();

      this.PortalName = "Portal Gateway";
      // CultureLanguage must be set before the refresh below, which copies it onto the current
      // thread so the date strings are formatted in the chosen language.
      CultureLanguage = new CultureInfo(Properties.Settings.Default.CurrentLanguage);

      // Runs synchronously here, not through the progress worker that the Refresh command uses.
      this.RefreshFunctionProgress();
    }

    protected override void ReadFill()
    {
      // Parameter 473 goes into ControlsList so that the base read and save handle it together
      // with the other controls.
      this.SendDataActiveParameter = new UintParameterAdapter(473);

      ControlsList.Add(SendDataActiveParameter);
    }

    protected override void OnSaveView(Action callback, bool showSuccessMessage = true)
    {
      // The save runs on a worker, and this callback runs afterwards in the worker's completion
      // handler, where it sees the flags SaveFunctionProgress left. Example: a SendDateData of
      // tomorrow fails the upper bound, so its flag is false. SendDateData is then reset to
      // GlobalConfig.MinimumDate, the no-changes message is shown, and base.OnSaveView is not
      // called.
      this.ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskSavingMessageText, this.SaveFunctionProgress, () =>
      {
        if (!this.isDateDataInCorrectFormat || !this.isDateErrorInCorrectFormat || !this.isDateGakInCorrectFormat)
        {
          if (!this.isDateDataInCorrectFormat)
            this.SendDateData = GlobalConfig.MinimumDate;
          if (!this.isDateErrorInCorrectFormat)
            this.SendDateError = GlobalConfig.MinimumDate;
          // The GAK flag is only consulted when SCBs are available.
          if (this.AreSCBsAvailable && !this.isDateGakInCorrectFormat)
            this.SendDateGakData = GlobalConfig.MinimumDate;

          this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Messages.NoChangesMadeMessageText, AssemblyInformation.CompanyName, MessageBoxButton.OK, MessageBoxImage.Asterisk), this);
        }
        else
          base.OnSaveView(callback, true);
      });
    }

    private void SendTestFunctionProgress()
    {
      // The boolean result picks both the message text and the icon: Information on success,
      // Warning otherwise.
      bool isSuccess = this.Connection.SendPortalTestFunction();
      string msg = isSuccess ? Messages.SuccessfulTestMessageText : Messages.NotSuccessfulTestMessageText;
      MessageBoxImage mbi = isSuccess ? MessageBoxImage.Information : MessageBoxImage.Warning;
      this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(msg, "Portal Gateway", MessageBoxButton.OK, mbi), this);

    }

    private void SendTestFunction()
    {
      this.ProgressViewModel.ExecuteProgressTask("Send portal test function", this.SendTestFunctionProgress);
    }

    private void ResetDataDateFunction()
    {
      this.SendDateData = GlobalConfig.MinimumDate;
    }

    private void ResetGAKDataDateFunction()
    {
      this.SendDateGakData = GlobalConfig.MinimumDate;
    }

    private void ResetErrorDateFunction()
    {
      this.SendDateError = GlobalConfig.MinimumDate;
    }

    

    /// <summary>
    /// Asks the inverter to send its configuration: the send-configuration view model writes P472 = 1.
    /// </summary>
    private void SendConfigurationFunctionProgress()
    {
      this.SendConfigurationVM.SaveCommand.Execute(null);
    }

    private void SendConfigurationFunction()
    {
      // Busy stays true until FinishSendConfiguration runs as the completion callback. That
      // callback also runs when the save throws, because the progress runner logs the error and
      // still invokes it.
      Busy = true;
      this.ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskSendConfigurationMessageText, this.SendConfigurationFunctionProgress, this.FinishSendConfiguration);
    }

    private void FinishSendConfiguration()
    {
      Busy = false;
    }

    private void RefreshFunction()
    {
      this.ProgressViewModel.ExecuteProgressTask(Messages.ProgressTaskRefreshingMessageText, this.RefreshFunctionProgress);
    }

    private void RefreshFunctionProgress()
    {
      try
      {
        // The refresh may run on a worker thread, which does not take on the UI culture, so both
        // cultures are set here for the ToString calls below.
        Thread.CurrentThread.CurrentCulture = CultureLanguage;
        Thread.CurrentThread.CurrentUICulture = CultureLanguage;
        // A FormatException from any of these reads lands in the catch block. That block
        // overwrites every date with GlobalConfig.MinimumDate, including one that was already read
        // successfully.
        this.SendDateData = this.Connection.GetLastDateData();
        this.SendDateError = this.Connection.GetLastDateError();
        if (this.AreSCBsAvailable)
        {
          this.SendDateGakData = this.Connection.GetLastDateGAK();
          this.LastSentGakData = this.SendDateGakData.ToString();
        }
        this.LastSentData = this.SendDateData.ToString();
        this.LastSentError = this.SendDateError.ToString();
      }
      catch (FormatException ex)
      {
        log.Warn("RefreshFunctionProgress: Error occurred", ex);
        this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(Resources.PortalWindow.IncorrectDateFormatMessage.SafeFormat(GlobalConfig.MinimumDate.ToString()), AssemblyInformation.CompanyName, MessageBoxButton.OK, MessageBoxImage.Asterisk), this);

        // After the fallback, every shown date and string holds GlobalConfig.MinimumDate, the same
        // value named in the message.
        this.SendDateData = GlobalConfig.MinimumDate;
        this.SendDateError = GlobalConfig.MinimumDate;
        if (this.AreSCBsAvailable)
        {
          this.SendDateGakData = GlobalConfig.MinimumDate;
          this.LastSentGakData = this.SendDateGakData.ToString();
        }
        this.LastSentData = this.SendDateData.ToString();
        this.LastSentError = this.SendDateError.ToString();
      }
    }

    /// <summary>
    /// Sets the date flags that OnSaveView checks once this finishes.
    /// </summary>
    private void SaveFunctionProgress()
    {
      // The flags start at true on every save, so results from an earlier save do not carry over.
      this.isDateDataInCorrectFormat = true;
      this.isDateErrorInCorrectFormat = true;
      this.isDateGakInCorrectFormat = true;

      // When no date changed (the GAK date counts where SCBs are available), nothing is written,
      // and IsDataSavedWithSpecialFunction stays false.
      if (this.SendDateData == this.Connection.GetLastDateData() && this.SendDateError == this.Connection.GetLastDateError()
          && (!this.AreSCBsAvailable || this.SendDateGakData == this.Connection.GetLastDateGAK()))
      {
        this.IsDataSavedWithSpecialFunction = false;
        return;
      }

      // This is set before validation, and the else branch below clears it again when nothing is
      // written.
      this.IsDataSavedWithSpecialFunction = true;

      // The data and error dates must both lie between GlobalConfig.MinimumDate and now before
      // either is written; the GAK date is checked separately, after those two writes.
      if (DateTime.Compare(SendDateData, GlobalConfig.MinimumDate) >= 0 && DateTime.Compare(SendDateData, DateTime.Now) <= 0 &&
          DateTime.Compare(SendDateError, GlobalConfig.MinimumDate) >= 0 && DateTime.Compare(SendDateError, DateTime.Now) <= 0)
      {
        this.Connection.SetSendDataDate(SendDateData);
        this.Connection.SetSendErrorDate(SendDateError);
        // If the GAK date is out of range, the data and error dates have already been written. The
        // false flag still makes OnSaveView reset the GAK date and skip the base save.
        if (this.AreSCBsAvailable)
          if (DateTime.Compare(SendDateGakData, GlobalConfig.MinimumDate) >= 0 && DateTime.Compare(SendDateGakData, DateTime.Now) <= 0)
            this.Connection.SetSendGAKDataDate(SendDateGakData);
          else
            this.isDateGakInCorrectFormat = false;
        else
          this.isDateGakInCorrectFormat = true;
      }
      else
      {
        // Only the data and error dates are flagged in this branch; the GAK date is not checked,
        // so its flag stays true.
        if (DateTime.Compare(SendDateData, GlobalConfig.MinimumDate) < 0 || DateTime.Compare(SendDateData, DateTime.Now) > 0)
          this.isDateDataInCorrectFormat = false;
        if (DateTime.Compare(SendDateError, GlobalConfig.MinimumDate) < 0 || DateTime.Compare(SendDateError, DateTime.Now) > 0)
          this.isDateErrorInCorrectFormat = false;
        this.IsDataSavedWithSpecialFunction = false;
      }
    }
    #endregion
  }
}
