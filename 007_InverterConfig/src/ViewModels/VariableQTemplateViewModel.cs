/*
 * Polls the connected inverter's relative reactive power once per second and shows it as a
 * relative value and as an absolute value derived from the rated power. A System.Threading.Timer
 * fires UpdateActualData, which pauses the timer and starts a BackgroundWorker. ReadData reads the
 * register on that worker into a field, and UpdateUIParameters then formats the value and resumes
 * the timer. Only one read is therefore in flight at a time. ReadFill must run before polling,
 * because it reads the rated power, creates the timer, and registers the rate-of-change adapters
 * that the firmware supports. StopTimer ends polling.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using log4net;
using log4net.Config;
using Business;
using Business.Managers;
using Business.ParameterAdapters;
using GalaSoft.MvvmLight.Command;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// Reads and writes through the Connection given to the base class; the rate-of-change adapters
    /// are added to ControlsList for the saving logic of the base class.
    /// </summary>
    public class VariableQTemplateViewModel : SavingViewModel
    {
        /// <summary>
        /// Identifiers passed as they stand to the parameter adapters and to
        /// ParameterManager.ReadInverterParameter.
        /// </summary>
        private const ushort GenerationBlockId = 399;
        private const ushort RateOfChangeLabel = 5;
        private const ushort RateOfChangeReducedPowerLabel = 9;
        private const ushort RelativeReactivePowerRegister = 1159;

        /// <summary>
        /// Null when polling is stopped; the worker, the timer callback and StopTimer all dispose
        /// it and set it to null.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Created once in the constructor and reused for every poll; IsBusy prevents overlapping
        /// reads.
        /// </summary>
        private BackgroundWorker dataReader;

        private double absoluteReactivePower;
        private double relativeReactivePower;
        private double ratedPowerDoubleValue;

        private CultureInfo cultureLanguage;
        private string currentAbsoluteReactivePower;
        private string currentRelativeReactivePower;

        private bool rateOfChangeIsEnabled;
        private DegreesSecondsParameterAdapter rateOfChange;
        private DegreesSecondsParameterAdapter rateOfChangeReducedPower;

        /// <summary>
        /// The culture is set before the worker exists; its setter calls RefreshValues while
        /// RateOfChangeIsEnabled is still false, so only the text values are touched then.
        /// </summary>
        public VariableQTemplateViewModel(Connection connection)
            : base(connection)
        {
            CultureLanguage = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.CurrentLanguage);

            InitContinuousDataReader();
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // The null check lets the first assignment through; afterwards an equal culture
                // changes nothing.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                {
                    return;
                }

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                // Re-raises value notifications so bound texts are formatted again with the new
                // culture.
                RefreshValues();
            }
        }

        public string CurrentAbsoluteReactivePower
        {
            get { return currentAbsoluteReactivePower; }
            set
            {
                currentAbsoluteReactivePower = value;
                RaisePropertyChanged("CurrentAbsoluteReactivePower");
            }
        }

        public string CurrentRelativeReactivePower
        {
            get { return currentRelativeReactivePower; }
            set
            {
                currentRelativeReactivePower = value;
                RaisePropertyChanged("CurrentRelativeReactivePower");
                // Every relative update also recomputes the absolute text, so the two always
                // derive from the same reading.
                CalculateCurrentAbsoluteReactivePower();
            }
        }

        public bool RateOfChangeIsEnabled
        {
            get { return rateOfChangeIsEnabled; }
            set
            {
                rateOfChangeIsEnabled = value;
                RaisePropertyChanged("RateOfChangeIsEnabled");
            }
        }

        public DegreesSecondsParameterAdapter RateOfChange
        {
            get { return rateOfChange; }
            set
            {
                rateOfChange = value;
                RaisePropertyChanged("RateOfChange");
            }
        }

        public DegreesSecondsParameterAdapter RateOfChangeReducedPower
        {
            get { return rateOfChangeReducedPower; }
            set
            {
                rateOfChangeReducedPower = value;
                RaisePropertyChanged("RateOfChangeReducedPower");
            }
        }

        /// <summary>
        /// Cancellation support is what lets StopTimer and the error path request the worker to
        /// stop.
        /// </summary>
        public void InitContinuousDataReader()
        {
            dataReader = new BackgroundWorker();
            dataReader.WorkerSupportsCancellation = true;
            dataReader.DoWork += ReadData;
            dataReader.RunWorkerCompleted += UpdateUIParameters;
        }

        /// <summary>
        /// Called before values are shown. The second adapter exists only when both firmware flags
        /// are true, and RefreshValues checks the same two flags before touching either adapter.
        /// </summary>
        protected override void ReadFill()
        {
            RateOfChangeIsEnabled = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            ratedPowerDoubleValue = ParameterManager.ReadRatedPower(Connection);
            // First poll after one second, then every second; each callback pauses the timer until
            // the read completes.
            timer = new System.Threading.Timer(UpdateActualData, null, 1000, 1000);

            if (RateOfChangeIsEnabled)
            {
                RateOfChange = new DegreesSecondsParameterAdapter(GenerationBlockId, RateOfChangeLabel);
                ControlsList.Add(RateOfChange);

                if (FirmwareManager.AreAdvancedOperatingModesAvailable)
                {
                    RateOfChangeReducedPower = new DegreesSecondsParameterAdapter(GenerationBlockId, RateOfChangeReducedPowerLabel);
                    ControlsList.Add(RateOfChangeReducedPower);
                }
            }
        }

        /// <summary>
        /// Disposes the timer and requests worker cancellation; a read already running finishes,
        /// and a timer callback still pending sees the disposed timer and returns.
        /// </summary>
        public void StopTimer()
        {
            log.Info("StopTimer VariableQTemplateViewModel entered");
            if (dataReader.WorkerSupportsCancellation)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }

                dataReader.CancelAsync();
            }
            log.Info("StopTimer VariableQTemplateViewModel exited");
        }

        private void CalculateCurrentAbsoluteReactivePower()
        {
            // The relative value is a percentage of the rated power; for a rated power of 10000
            // and 25, the result is 2500, shown as "2,500.00" under an English culture.
            absoluteReactivePower = Math.Round((ratedPowerDoubleValue * (relativeReactivePower / 100)), 2);
            CurrentAbsoluteReactivePower = absoluteReactivePower.ToString("N2", cultureLanguage);
        }

        /// <summary>
        /// Sets each value to a temporary one and back so PropertyChanged fires even when the value
        /// itself did not change.
        /// </summary>
        private void RefreshValues()
        {
            log.Info("RefreshValues VariableQTemplateViewModel entered");
            var oldValueCurrentRelativeReactivePower = relativeReactivePower.ToString(cultureLanguage);
            var oldValueCurrentAbsoluteReactivePower = absoluteReactivePower.ToString(cultureLanguage);

            // trigger a property change event so that the GUI formats the values with the current settings
            CurrentRelativeReactivePower = Math.PI.ToString(cultureLanguage);
            CurrentAbsoluteReactivePower = Math.PI.ToString(cultureLanguage);

            CurrentRelativeReactivePower = oldValueCurrentRelativeReactivePower;
            CurrentAbsoluteReactivePower = oldValueCurrentAbsoluteReactivePower;

            // The adapters exist only when ReadFill created them, so this guard and the firmware
            // flag mirror the conditions used there.
            if (RateOfChangeIsEnabled)
            {
                var oldValue = RateOfChange.ControlValue;

                RateOfChange.ControlValue = Math.PI;
                RateOfChange.ControlValue = oldValue;

                if (FirmwareManager.AreAdvancedOperatingModesAvailable)
                {
                    oldValue = RateOfChangeReducedPower.ControlValue;
                    RateOfChangeReducedPower.ControlValue = Math.PI;
                    RateOfChangeReducedPower.ControlValue = oldValue;
                }
            }
            log.Info("RefreshValues VariableQTemplateViewModel exited");
        }

        private void ReadData(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so the GUI language is applied to this thread before
            // anything is read or logged.
            log.Info("ReadData VariableQViewModel entered");
            // Set read thread to the GUI culture.
            InverterConfig.Helpers.LanguageManager.UseLanguage(Properties.Settings.Default.CurrentLanguage);

            // If Cancelling, the BackgroundWorker will complete this "task"
            if (dataReader.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    // Without a usable connection polling stops for good and the relative value is
                    // left as it was.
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
                        // Relative Q command
                        relativeReactivePower = ParameterManager.ReadInverterParameter(Connection, RelativeReactivePowerRegister);
                    }
                }
                catch (Exception ex)
                {
                    // Any read failure ends polling: the timer is disposed and the worker is
                    // marked cancelled, so no further polls happen until a new timer is created.
                    log.Error("Error while reading variable relative reactive power data.", ex);
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }

                    dataReader.CancelAsync();
                    e.Cancel = true;
                }
            }
            log.Info("ReadData VariableQViewModel exited");
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; it hands the read to the worker instead of
        /// reading here.
        /// </summary>
        private void UpdateActualData(object stateInfo)
        {
            log.Info("UpdateActualData VariableQViewModel entered");
            // Local copy, because other threads may set the field to null at any time.
            var currentTimer = timer;
            if (currentTimer != null)
            {
                try
                {
                    // Passing -1 for both times stops further callbacks until UpdateUIParameters
                    // restarts the timer, so slow reads never pile up.
                    currentTimer.Change(-1, -1);
                }
                catch (ObjectDisposedException)
                {
                    // The timer was stopped meanwhile, so polling ends here.
                    log.Info("UpdateActualData VariableQViewModel exited");
                    return;
                }
                // If a read is still running this tick is skipped; the timer is then restarted
                // only when that read completes.
                if (!dataReader.IsBusy)
                {
                    dataReader.RunWorkerAsync();
                }
            }
            log.Info("UpdateActualData VariableQViewModel exited");
        }

        /// <summary>
        /// Completion handler of the worker; it publishes the value read in ReadData and resumes
        /// polling.
        /// </summary>
        private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Info("UpdateUIParameters VariableQViewModel entered");
            // The update is skipped only when cancellation was requested and the run ended
            // cancelled.
            if (!dataReader.CancellationPending || !e.Cancelled)
            {// Not cancelled, time to set properties
                CurrentRelativeReactivePower = relativeReactivePower.ToString(cultureLanguage);

                if (timer != null)
                {
                    // Resumes polling with the same one-second rhythm used when the timer was
                    // created.
                    timer.Change(1000, 1000);
                }
            }
            log.Info("UpdateUIParameters VariableQViewModel exited");
        }
    }
}
