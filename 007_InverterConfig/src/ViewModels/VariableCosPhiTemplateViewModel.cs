/*
 * Shows the inverter's live phase-shift reading, refreshed about once a second, next to an
 * optional rate-of-change parameter. A threading Timer created in ReadFill fires UpdateActualData,
 * which pauses the timer and starts a BackgroundWorker. ReadData reads the phase shift into a
 * field, and UpdateUIParameters formats it into CurrentPhaseShift with the selected culture and
 * restarts the timer. Because a read starts only when the worker is idle and the timer restarts
 * only after a read completes, reads do not overlap. StopTimer, or a failed or disconnected read,
 * disposes the timer and cancels the worker, which ends the cycle.
 */
#region Using Directives

using Business;
using Business.Constants;
using Business.Managers;
using Business.ParameterAdapters;
using ComDLL.Protocols;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

#endregion

namespace InverterConfig.ViewModels
{
    public class VariableCosPhiTemplateViewModel : SavingViewModel
    {
        #region Fields

        private Timer timer;
        private BackgroundWorker dataReader;
        private double phaseShift;
        private CultureInfo cultureLanguage;
        private string currentPhaseShift;
        private bool rateOfChangeIsEnabled;

        private DegreesSecondsParameterAdapter rateOfChange;

        #endregion Fields

        public VariableCosPhiTemplateViewModel(Connection connection)
            : base(connection)
        {
            // Setting the culture here already calls RefreshValues; RateOfChangeIsEnabled is still
            // false at this point, so RateOfChange is not touched.
            CultureLanguage = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.CurrentLanguage);
            InitContinuousDataReader();
        }

        #region Properties

        public CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;
                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                RefreshValues();
            }
        }

        public string CurrentPhaseShift
        {
            get
            {
                return currentPhaseShift;
            }
            private set
            {
                currentPhaseShift = value;
                RaisePropertyChanged("CurrentPhaseShift");
            }
        }

        public bool RateOfChangeIsEnabled
        {
            get
            {
                return rateOfChangeIsEnabled;
            }
            set
            {
                rateOfChangeIsEnabled = value;
                RaisePropertyChanged("RateOfChangeIsEnabled");
            }
        }

        public DegreesSecondsParameterAdapter RateOfChange
        {
            get
            {
                return rateOfChange;
            }
            set
            {
                rateOfChange = value;
                RaisePropertyChanged("RateOfChange");
            }
        }

        #endregion Properties

        #region Methods

        protected override void ReadFill()
        {
            ef.Info("ReadParameters VariableCosPhiViewModel entered");
            RateOfChangeIsEnabled = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            // The first tick comes after 1000 ms. UpdateActualData suspends the timer on each
            // tick, and UpdateUIParameters sets the period again.
            timer = new Timer(UpdateActualData, null, 1000, 1000);
            if ( RateOfChangeIsEnabled ) {
                RateOfChange = new DegreesSecondsParameterAdapter(399, 2);
                ControlsList.Add(RateOfChange);
            }
            ef.Info("ReadParameters VariableCosPhiViewModel exited");
        }

        public void InitContinuousDataReader()
        {
            dataReader = new BackgroundWorker();
            // Cancellation support is set once here, so the check in StopTimer passes whenever the
            // worker exists.
            dataReader.WorkerSupportsCancellation = true;
            dataReader.DoWork += ReadData;
            dataReader.RunWorkerCompleted += UpdateUIParameters;
        }

        public void StopTimer()
        {
            ef.Info("StopTimer VariableCosPhiViewModel entered");
            if (dataReader.WorkerSupportsCancellation)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                // Cancellation is only requested; a read already in progress finishes, because
                // ReadData checks the flag only before reading.
                dataReader.CancelAsync();
            }
            ef.Info("StopTimer VariableCosPhiViewModel exited");
        }

        private void RefreshValues()
        {
            ef.Info("RefreshValues VariableCosPhiViewModel entered");
            string tmpValue = CurrentPhaseShift;
            // Writes a different text and then the saved one, so CurrentPhaseShift raises two
            // change notifications and ends unchanged.
            CurrentPhaseShift = Math.PI.ToString(cultureLanguage);
            CurrentPhaseShift = tmpValue;

            if ( RateOfChangeIsEnabled ) {
                double tmp = this.RateOfChange.ControlValue;
                this.RateOfChange.ControlValue = Math.PI;
                this.RateOfChange.ControlValue = tmp;
            }
            ef.Info("RefreshValues VariableCosPhiViewModel exited");
        }

        private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
        {
            ef.Info("UpdateUIParameters VariableCosPhiViewModel entered");
            // The reading is shown unless cancellation is both pending and reported by the worker.
            // A StopTimer call during a read sets only the pending flag, so that last reading is
            // still shown, while timer is null and is not restarted.
            if (!dataReader.CancellationPending || !e.Cancelled)
            {
                // Formatted with the selected culture, e.g. 0.5 becomes "0,5" for a culture with a
                // comma decimal separator.
                CurrentPhaseShift = phaseShift.ToString(cultureLanguage);
                if (timer != null)
                {
                    timer.Change(1000, 1000);
                }
            }
            ef.Info("UpdateUIParameters VariableCosPhiViewModel exited");
        }

        private void ReadData(object sender, DoWorkEventArgs e)
        {
            ef.Info("ReadData VariableCosPhiViewModel entered");
            Helpers.LanguageManager.UseLanguage(Properties.Settings.Default.CurrentLanguage);
            // Cancellation is checked once, before the read; when it is set, e.Cancel marks the
            // result as cancelled and no value is read.
            if ( dataReader.CancellationPending ) {
                e.Cancel = true;
            }
            else {
                try
                {
                    // A missing connection or handler stops the cycle instead of reading, and
                    // phaseShift keeps its previous value.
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
                        phaseShift = ParameterManager.ReadInverterParameter(Connection, ALTEVEL.Constants.FirmwareParameters.VariableAngularOffset.Id);
                    }
                }
                catch (Exception ex)
                {
                    // Any read failure disposes the timer and cancels the worker, so polling stops
                    // until ReadFill creates a new timer.
                    ef.Error("Error while reading variable cos phi data.", ex);
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                    dataReader.CancelAsync();
                    e.Cancel = true;
                }
            }
            ef.Info("ReadData VariableCosPhiViewModel exited");
        }

        private void UpdateActualData(object stateInfo)
        {
            ef.Info("UpdateActualData VariableCosPhiViewModel entered");
            // A local copy guards against another thread setting timer to null between the check
            // and the call.
            Timer currentTimer = timer;
            if (currentTimer != null)
            {
                try
                {
                    // Change(-1, -1) suspends the timer so no further tick fires while the read
                    // runs; if the timer was disposed in the meantime, the tick just returns.
                    currentTimer.Change(-1, -1);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (!dataReader.IsBusy)
                {
                    try
                    {
                        // IsBusy can change between the check and this call. The resulting
                        // InvalidOperationException is logged and the tick is skipped, and the
                        // running worker's completion restarts the timer.
                        dataReader.RunWorkerAsync();
                        
                    }
                    catch (InvalidOperationException ex)
                    {
                        if (dataReader.IsBusy)
                        {
                            ef.InfoFormat("dataReader.IsBusy = {0}", dataReader.IsBusy);
                        }
                        ef.Info(@"The background worker is busy and cannot start another task", ex);
                    }
                    
                }
            }
            ef.Info("UpdateActualData VariableCosPhiViewModel exited");
        }

        #endregion Methods
    }
}
