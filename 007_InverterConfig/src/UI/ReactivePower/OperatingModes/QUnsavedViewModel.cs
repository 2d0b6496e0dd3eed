/*
 * Shows the live reactive power for the Q-unsaved operating mode. ReadFill reads the rated power
 * once and starts a one-second thread-pool timer. Each tick pauses the timer and starts a
 * BackgroundWorker that reads parameter 1159 as a relative value in percent; the worker's
 * completion publishes it and re-arms the timer. Setting the relative text also recomputes the
 * absolute value from the rated power. The timer field is shared by the timer callback, the worker
 * and StopTimer, and polling continues until StopTimer or a failed read disposes it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Business;
using Business.Managers;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class QUnsavedViewModel : OperatingModeViewModelBase
    {
        #region Private Fields

        private double absoluteReactivePower;
        private double relativeReactivePower;
        /// <summary>
        /// Polling timer; null before ReadFill and after any stop or read error. UpdateActualData
        /// copies it into a local because other threads may null the field.
        /// </summary>
        private Timer timer;
        private BackgroundWorker dataReader;

        /// <summary>
        /// Rated power read once in ReadFill; the absolute value is the relative percentage applied
        /// to this, so it must be set before the first tick.
        /// </summary>
        private double ratedPowerDoubleValue;
        private string currentAbsoluteReactivePower;
        private string currentRelativeReactivePower;

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the plain Q-unsaved mode; subclass constructors overwrite name and value after this
        /// runs. The worker is created here, but polling only starts in ReadFill.
        /// </summary>
        public QUnsavedViewModel(Connection connection)
            : base(connection)
        {
            OperatingModeName = ReactivePowerSettingsWindow.OperatingModeQUnsaved;
            OperatingModeValue = Business.ReactivePower.OperatingMode.QunsavedResponseToReactivePowerSetpoints;
            InitContinuousDataReader();
        }

        #endregion

        #region Public Properties

        public string CurrentAbsoluteReactivePower
        {
            get
            {
                return currentAbsoluteReactivePower;
            }
            set
            {
                currentAbsoluteReactivePower = value;
                RaisePropertyChanged("CurrentAbsoluteReactivePower");
            }
        }

        /// <summary>
        /// Setting this also recomputes CurrentAbsoluteReactivePower, which uses the
        /// relativeReactivePower field rather than the string just assigned.
        /// </summary>
        public string CurrentRelativeReactivePower 
        {
            get
            {
                return currentRelativeReactivePower;
            }
            set
            {
                currentRelativeReactivePower = value;
                RaisePropertyChanged("CurrentRelativeReactivePower");
                CalculateCurrentAbsoluteReactivePower();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: rated power 5000 and relative 12.5 give 5000 * 0.125 = 625, shown as 625.00
        /// with the current culture's separators.
        /// </summary>
        private void CalculateCurrentAbsoluteReactivePower()
        {
            absoluteReactivePower = Math.Round(ratedPowerDoubleValue * (relativeReactivePower / 100.0), 2);

            CurrentAbsoluteReactivePower = absoluteReactivePower.ToString("N2");
        }

        #endregion

        #region Public methods

        public void InitContinuousDataReader()
        {
            dataReader = new BackgroundWorker();
            dataReader.WorkerSupportsCancellation = true;
            dataReader.DoWork += ReadData;
            dataReader.RunWorkerCompleted += UpdateUIParameters;
        }

        /// <summary>
        /// Reads the rated power before creating the timer so the first computation sees it; the
        /// timer fires after 1000 ms and then every 1000 ms until paused or disposed.
        /// </summary>
        protected override void ReadFill()
        {
            ratedPowerDoubleValue = ParameterManager.ReadRatedPower(Connection);
            timer = new Timer(UpdateActualData, null, 1000, 1000);
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = ReactivePowerSettingsWindow.OperatingModeQUnsaved;
        }

        /// <summary>
        /// Disposes the timer and requests worker cancellation. A second call finds the timer null
        /// and only requests cancellation again.
        /// </summary>
        public void StopTimer()
        {
            Log.Info("StopTimer QUnsavedViewModel entered");
            if (dataReader.WorkerSupportsCancellation)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                dataReader.CancelAsync();
            }
            Log.Info("StopTimer QUnsavedViewModel exited");
        }

        #endregion

        #region Data Reading methods

        private void ReadData(object sender, DoWorkEventArgs e)
        {
            Log.Info("ReadData QUnsavedViewModel entered");
            // Applies the saved language on the worker's pool thread before any reading or logging
            // is done there.
            LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);
            if (dataReader.CancellationPending)
            {
                e.Cancel = true;
            } 
            else
            {
                try
                {
                    // With no connection or handler, polling stops: the timer is disposed and
                    // cancellation is requested, so the last shown value stays on screen.
                    if (Connection == null ||
                        Connection.ConnectHandler == null ||
                        e.Cancel)
                    {
                        StopTimer();
                        if (timer != null)
                        {
                            timer.Dispose();
                            timer = null;
                        }
                    }
                    else
                    {
                        // Only the raw value is stored here; UpdateUIParameters publishes it after
                        // the worker completes.
                        relativeReactivePower = ParameterManager.ReadInverterParameter(Connection, 1159);
                    }

                }
                catch (Exception ex)
                {
                    // Any read failure ends polling: the timer is disposed and the worker is
                    // cancelled, and because Cancel is set, the completion handler sees Cancelled
                    // and publishes nothing.
                    Log.Error("Error while reading variable relative reactive power data.", ex);
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                    dataReader.CancelAsync();
                    e.Cancel = true;
                }
            }
            Log.Info("ReadData QUnsavedViewModel exited");
        }

        /// <summary>
        /// Timer callback on a pool thread. It stops the timer before starting the worker so ticks
        /// cannot pile up, and the timer stays stopped until UpdateUIParameters re-arms it. If
        /// StopTimer disposed it in between, Change throws ObjectDisposedException and no read
        /// starts.
        /// </summary>
        private void UpdateActualData(object stateInfo)
        {
            Log.Info("UpdateActualData QUnsavedViewModel entered");
            var currentTimer = timer;
            if (currentTimer != null)
            {
                try
                {
                    currentTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                    currentTimer = null;
                }
                // IsBusy prevents a second RunWorkerAsync while a read is running, which
                // BackgroundWorker would reject with an exception.
                if (currentTimer != null && !dataReader.IsBusy)
                {
                    dataReader.RunWorkerAsync();
                }
            }
            Log.Info("UpdateActualData QUnsavedViewModel exited");
        }

		private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
		{
			Log.Info("UpdateUIParameters QUnsavedViewModel entered");
			// Sets the culture before the ToString calls, so the shown numbers follow
			// CultureLanguage.
			System.Threading.Thread.CurrentThread.CurrentCulture = CultureLanguage;
			System.Threading.Thread.CurrentThread.CurrentUICulture = CultureLanguage;
			// Skips publishing only when cancellation was both requested and reported. A StopTimer
			// during an otherwise normal read still publishes, but cannot re-arm because the timer
			// is then null.
			if (!dataReader.CancellationPending || !e.Cancelled)
			{
				CurrentRelativeReactivePower = relativeReactivePower.ToString();
				if (timer != null)
				{
					timer.Change(1000, 1000);
				}
			}
			Log.Info("UpdateUIParameters QUnsavedViewModel exited");
		}

        #endregion
    }
}
