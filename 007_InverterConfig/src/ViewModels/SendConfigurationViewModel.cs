/*
 * Polls the byte parameter numbered 472 on a timer and mirrors it into an enable flag and a status
 * label. ReadFill adds the adapter for it once. Each timer tick calls the inherited
 * ReadParameters, copies the adapter's value into sendConfigurationValue and updates the flag and
 * label from it. Saving writes 1 into the same adapter before the base save runs. A connection
 * error stops the timer through the DisconnectOnError subscription made in the constructor.
 */
#region

using System;
using System.Globalization;
using System.Threading;
using System.Timers;
using Business;
using Business.Constants;
using Business.ParameterAdapters;
using log4net;
using InverterConfig.Resources;
using ef = ALTEVEL.ImportExport.ErrorForm;
using Timer = System.Timers.Timer;

#endregion

namespace InverterConfig.ViewModels
{
   public class SendConfigurationViewModel : SavingViewModel
   {
       private bool controlsInitialized = false;
       private bool controlsCreated = false;
       private byte sendConfigurationValue;
       private Timer timer;
       private bool isSendConfigurationEnabled;
       private string statusSendConfigurationLabel = "...";

       private Timer Timer
       {
           get { return timer; }
           set { timer = value; }
       }

       public SendConfigurationViewModel(Connection connection)
           : base(connection)
       {
           Connection.DisconnectOnError += DisconnectOnError;
       }

       public bool IsSendConfigurationEnabled
       {
           get { return isSendConfigurationEnabled; }
           set
           {
               isSendConfigurationEnabled = value;
               RaisePropertyChanged("IsSendConfigurationEnabled");
           }
       }

       public string StatusSendConfigurationLabel
       {
           get { return statusSendConfigurationLabel; }
           set
           {
               statusSendConfigurationLabel = value;
               RaisePropertyChanged("StatusSendConfigurationLabel");
           }
       }

       protected override void ReadInitialize()
       {
           // The flag makes repeated calls run the base initialization only once.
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
               // The save and the tick both read ControlsList[0], so they rely on this adapter
               // being the list's first entry. The flag keeps repeated fills from adding a second
               // adapter.
               SavingParameterAdapter adapter = new ByteParameterAdapter(472);
               adapter.ControlValue = 0;
               this.ControlsList.Add(adapter);

               controlsCreated = true;
           }
       }

       protected override void OnSaveView(Action callback)
       {
           // sendConfigurationValue is a byte field that starts at 0 and is set only by the tick.
           // Saving before any tick therefore still sets the control to 1.
           if (sendConfigurationValue != 1)
           {
               this.ControlsList[0].ControlValue = 1;
           }
           
           base.OnSaveView(null);          
       }

       public void StartTimer()
       {
           // The Elapsed handler of System.Timers.Timer runs on a thread-pool thread, not the UI
           // thread. The interval comes from InverterConstants.SendConfigurationInterval.
           Timer = new Timer();
           Timer.Elapsed += dispatcherTimer_Tick;
           Timer.Interval = InverterConstants.SendConfigurationInterval;
           Timer.Start();
       }

       public void StopTimer()
       {
           if (Timer != null)
           {
               Timer.Enabled = true;
               Timer.Stop();
               
               // Detaching the handler means this Timer instance no longer calls the tick. The
               // field keeps its reference.
               Timer.Elapsed -= dispatcherTimer_Tick;
           }
       }

       private void dispatcherTimer_Tick(object sender, EventArgs e)
       {
         
           // The handler runs on a pool thread, so the culture is taken from the saved language
           // setting. Without it, the PortalWindow resource labels below would not follow the
           // chosen language.
           Thread.CurrentThread.CurrentCulture =
                new CultureInfo(InverterConfig.Properties.Settings.Default.CurrentLanguage);
           Thread.CurrentThread.CurrentUICulture =
                 new CultureInfo(InverterConfig.Properties.Settings.Default.CurrentLanguage);

           // Disabling the timer during the read keeps a second Elapsed from starting while
           // ReadParameters is still running. Enabling it again at the end starts the next
           // interval.
           Timer.Enabled = false;
           ReadParameters();
           sendConfigurationValue = (byte)this.ControlsList[0].ControlValue;
           // A value of 0 enables sending and shows label 0. Any other value, such as the 1
           // written by a save, disables sending and shows label 1.
           if (sendConfigurationValue == 0)
           {
               IsSendConfigurationEnabled = true;
               StatusSendConfigurationLabel = PortalWindow.ConfigurationForwardingLabel0;
           }
           else
           {
               IsSendConfigurationEnabled = false;
               StatusSendConfigurationLabel = PortalWindow.ConfigurationForwardingLabel1;
           }

           Timer.Enabled = true;
       }

       private void DisconnectOnError(object sender, EventArgs e)
       {
           StopTimer();
       }
   }
}
