/*
 * Polls and triggers the inverter's configuration send through parameter 472, the one adapter this
 * class adds to ControlsList. StartTimer starts a System.Timers.Timer whose ticks re-read the
 * parameter and switch the send button and the status label. Saving writes 1 to the parameter and
 * disables the button until a later tick reads 0 again. A connection error stops the polling
 * through the DisconnectOnError subscription, which Dispose removes.
 */
using System;
using System.Globalization;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Business;
using Business.Constants;
using Business.ParameterAdapters;
using Business.Passwords;
using InverterConfig.Helpers;

namespace InverterConfig.UI.Portal
{
  public class SendConfigurationViewModel : SavingViewModel, IDisposable
  {
    private byte sendConfigurationValue;
    
    private string statusSendConfigurationLabel = "...";
    private Timer timer;

    private bool controlsInitialized;

    private bool controlsCreated;

    private bool isSendConfigurationEnabled;

    public SendConfigurationViewModel(Connection connection, PasswordService passwordService)
      : base(connection, passwordService)
    {
      this.Connection.DisconnectOnError += this.DisconnectOnError;
    }

    public bool IsSendConfigurationEnabled
    {
      get { return this.isSendConfigurationEnabled; }
      set
      {
        this.isSendConfigurationEnabled = value;
        this.RaisePropertyChanged("IsSendConfigurationEnabled");
      }
    }

    public string StatusSendConfigurationLabel
    {
      get { return this.statusSendConfigurationLabel; }
      set
      {
        this.statusSendConfigurationLabel = value;
        this.RaisePropertyChanged("StatusSendConfigurationLabel");
      }
    }

    protected override void ReadInitialize()
    {
      // The once-only guards stop the reads on each timer tick from re-initializing or adding a
      // second adapter, so ControlsList[0] stays the parameter 472 adapter that OnSaveView and the
      // tick handler index.
      if (!controlsInitialized)
      {
        base.ReadInitialize();
        controlsInitialized = true;
      }
    }

    protected override void ReadFill()
    {
      if (!controlsCreated)
      {
        SavingParameterAdapter sendConfigurationParameter = new UintParameterAdapter(472);
        sendConfigurationParameter.ControlValue = 0;
        ControlsList.Add(sendConfigurationParameter);
        controlsCreated = true;
      }
    }

    protected override void OnSaveView(Action callback, bool showSuccessMessage = true)
    {
      // sendConfigurationValue comes from the last tick. The adapter is set to 1 unless that read
      // already saw 1, and the base save then runs with no callback and no success message.
      if (this.sendConfigurationValue != 1)
        ControlsList[0].ControlValue = 1;
      base.OnSaveView(null, false);
      this.IsSendConfigurationEnabled = false;
    }

    public void StartTimer()
    {
      this.timer = new Timer();
      this.timer.Elapsed +=new ElapsedEventHandler(dispatcherTimer_Tick);
      this.timer.Interval = InverterConstants.SendConfigurationInterval;
      this.timer.Start();
    }

    public void StopTimer()
    {
      if (this.timer != null)
      {
        this.timer.Enabled = true;
        this.timer.Stop();
        this.timer.Elapsed -= dispatcherTimer_Tick;
      }
    }

    public void Dispose()
    {
      this.Connection.DisconnectOnError -= this.DisconnectOnError;
    }

    /// <summary>
    /// Elapsed is raised on a thread-pool thread, so the culture is set here for the resource
    /// labels chosen below.
    /// </summary>
    private void dispatcherTimer_Tick(object sender, EventArgs e)
    {
      System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(Properties.Settings.Default.CurrentLanguage);
      System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.CurrentLanguage);

      // Disabling the timer during the read stops further ticks from being scheduled while
      // ReadParameters runs; if ReadParameters throws, the timer is not enabled again.
      timer.Enabled = false;
      
      this.ReadParameters();
      this.sendConfigurationValue = (byte)this.ControlsList[0].ControlValue;
      // A value of 0 means no send is pending, so sending is offered; any other value disables the
      // button and shows the second label.
      if (this.sendConfigurationValue == 0)
      {
        this.IsSendConfigurationEnabled = true;
        this.StatusSendConfigurationLabel = Resources.PortalWindow.ConfigurationForwardingLabel0;
      }
      else
      {
        this.IsSendConfigurationEnabled = false;
        this.StatusSendConfigurationLabel = Resources.PortalWindow.ConfigurationForwardingLabel1;
      }

      timer.Enabled = true;
    }

    private void DisconnectOnError(object sender, EventArgs e)
    {
      this.StopTimer();
    }
  }
}
