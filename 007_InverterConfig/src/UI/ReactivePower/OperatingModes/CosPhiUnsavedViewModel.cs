/*
 * Shows and edits the cos phi set point that is not stored, and keeps it current by polling the
 * inverter every second. A threading timer fires UpdateActualData, which pauses the timer and
 * starts a BackgroundWorker. ReadData then reads 1167 into the set point adapter on the worker
 * thread, and UpdateUIParameters resumes the timer when the worker completes, so reads never
 * overlap. The timer and the adapter are created only on the first read fill, guarded by the
 * initialized flag. StopTimer, a missing connection or a read error disposes the timer and ends
 * the cycle.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Business;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public class CosPhiUnsavedViewModel : OperatingModeViewModelBase
    {
        /// <summary>
        /// Shared between the timer callback, the worker and StopTimer; setting it to null ends the
        /// polling loop, since every restart checks for null first.
        /// </summary>
        private Timer timer;
        private BackgroundWorker dataReader;
        /// <summary>
        /// Becomes true after the first ReadFill; from then on, both ReadInitialize and ReadFill do
        /// nothing.
        /// </summary>
        private bool initialized;

        private SavingParameterAdapter currentPhaseShiftSetPoint;
        private PhaseShiftWrapperViewModel extendedPhaseShift;

        public CosPhiUnsavedViewModel(Connection connection) : base(connection)
        {
            OperatingModeValue = Business.ReactivePower.OperatingMode.CosPhiUnsaved;
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiUnsaved;
            // The worker must exist before ReadFill starts the timer, because UpdateActualData
            // reads dataReader.IsBusy without a null check.
            InitContinuousDataReader();
        }

        public SavingParameterAdapter CurrentPhaseShiftSetPoint
        {
            get { return currentPhaseShiftSetPoint; }
            set
            {
                currentPhaseShiftSetPoint = value;
                RaisePropertyChanged("CurrentPhaseShiftSetPoint");
            }
        }

        public PhaseShiftWrapperViewModel ExtendedPhaseShift
        {
            get { return extendedPhaseShift; }
            set
            {
                extendedPhaseShift = value;
                RaisePropertyChanged("ExtendedPhaseShift");
            }
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();
            OperatingModeName = Resources.ReactivePowerSettingsWindow.OperatingModeCosPhiUnsaved;
        }

        /// <summary>
        /// Base initialization runs only before the first fill, so repeated reads keep the existing
        /// timer and adapter.
        /// </summary>
        protected override void ReadInitialize()
        {
            if (!initialized)
            {
                base.ReadInitialize();
            }
        }

        protected override void ReadFill()
        {
            if (!initialized)
            {
                // The first tick comes after 1000 ms and then every 1000 ms, until the callback
                // pauses it.
                timer = new Timer(UpdateActualData, null, 1000, 1000);
                CurrentPhaseShiftSetPoint = new ShortParameterAdapter(1167, 0);
                ControlsList.Add(CurrentPhaseShiftSetPoint);
                ExtendedPhaseShift = new PhaseShiftWrapperViewModel(CurrentPhaseShiftSetPoint);
                initialized = true;
            }
        }

        private void UpdateActualData(Object state)
        {
            Log.Info("UpdateActualData VariableCosPhiViewModel entered");
            // Copied to a local because another thread may set the field to null or dispose the
            // timer while this callback runs.
            Timer currentTimer = timer;
            if (currentTimer != null)
            {
                try
                {
                    // Passing -1 for both arguments stops further ticks, so no new callback starts
                    // during the read; a disposed timer throws ObjectDisposedException, which ends
                    // this tick without starting a read.
                    currentTimer.Change(-1, -1);
                }
                catch (ObjectDisposedException)
                {
                    currentTimer = null;
                }
                if (currentTimer != null && !dataReader.IsBusy)
                {
                    try
                    {
                        dataReader.RunWorkerAsync();
                    }
                    catch (InvalidOperationException ex)
                    {
                        // RunWorkerAsync throws when the worker is already running, which can
                        // happen between the IsBusy check and the call; that case is logged and
                        // skipped.
                        if (dataReader.IsBusy)
                        {
                            Log.Info("The background worker is busy and cannot start another task", ex);
                        }
                    }
                }
            }
            Log.Info("UpdateActualData VariableCosPhiViewModel exited");
        }

        public void InitContinuousDataReader()
        {
            dataReader = new BackgroundWorker();
            dataReader.WorkerSupportsCancellation = true;
            dataReader.DoWork += ReadData;
            dataReader.RunWorkerCompleted += UpdateUIParameters;
        }

        private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
        {
            Log.Info("UpdateUIParameters CosPhiUnsavedViewModel entered");
            // Sets the culture of the thread this completion handler runs on to CultureLanguage.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureLanguage;
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureLanguage;

            // The timer resumes unless cancellation was requested and the work was cancelled;
            // after a normal read with no cancel request the first test already passes, while
            // after StopTimer the field is null and nothing restarts.
            if (!dataReader.CancellationPending || !e.Cancelled)
            {
                if (timer != null)
                {
                    timer.Change(1000, 1000);
                }
            }
            Log.Info("UpdateUIParameters CosPhiUnsavedViewModel exited");
        }

        private void ReadData(object sender, DoWorkEventArgs e)
        {
            Log.Info("ReadData CosPhiUnsavedViewModel entered");
            // Applies the current language setting on the worker thread before reading.
            Helpers.LanguageManager.UseLanguage(Properties.Settings.Default.CurrentLanguage);
            if (dataReader.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    // e.Cancel is still false here, because only the other branch sets it; without
                    // a connection or its handler the polling stops for good.
                    if (Connection == null || Connection.ConnectHandler == null || e.Cancel)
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
                        // The read value is assigned through the adapter's ControlValue from the
                        // worker thread.
                        CurrentPhaseShiftSetPoint.ControlValue = Business.Managers.ParameterManager.ReadInverterParameter(Connection, 1167);
                    }
                }
                catch (Exception ex)
                {
                    // Any read error stops the polling: the timer is disposed, and the run is
                    // marked cancelled with cancellation pending, so UpdateUIParameters does not
                    // resume it.
                    Log.Error("Error while reading cos phi data.", ex);
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                    dataReader.CancelAsync();
                    e.Cancel = true;
                }
            }
            Log.Info("ReadData CosPhiUnsavedViewModel exited");
        }

        public void StopTimer()
        {
            Log.Info("StopTimer CosPhiUnsavedViewModel entered");
            // The check always passes for the worker built in InitContinuousDataReader;
            // CancelAsync only sets CancellationPending, which ReadData checks at its start, so a
            // read already in progress still finishes.
            if (dataReader.WorkerSupportsCancellation)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                dataReader.CancelAsync();
            }
            Log.Info("StopTimer CosPhiUnsavedViewModel exited");
        }
    }
}
