namespace InverterConfig.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;

    using Business;
    using Business.ParameterAdapters;
    using Helpers;
    using Log4NetWrapper;
    using Properties;
    using Resources;

    /// <summary>
    /// View model for actual inverter data.
    /// </summary>
    public class ActualInverterDataViewModel : ReadingViewModel
    {
        /// <summary>
        /// The actual inverter data timer.
        /// </summary>
        private Timer timerActualInverterData;

        /// <summary>
        /// Background worker for the read actual inverter data operation.
        /// </summary>
        private BackgroundWorker readActualInverterDataWorker;

        /// <summary>
        /// Selected UI language.
        /// </summary>
        private CultureInfo cultureLanguage;

        /// <summary>
        /// ID of the currently displayed value.
        /// </summary>
        private int selectedActualInverterData;

        /// <summary>
        /// Already read data.
        /// </summary>
        public int backgroundWorkerProgress = 0;

        /// <summary>
        /// Changes the reading method so the first time reads all the values.
        /// </summary>
        private bool isFirstLoad = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActualInverterDataViewModel"/> class.
        /// </summary>
        /// <param name="connection">Connection to the hardware</param>
        public ActualInverterDataViewModel(Connection connection)
            : base(connection)
        {
            // The five child view models share one connection; ReadAllValues reads them in this
            // same order on the first tick.
            this.ActualACVM = new ActualACViewModel(connection);
            this.ProductionVM = new ActualProductionViewModel(connection);
            this.ActualDCVM = new ActualDCViewModel(connection);
            this.SensorsVM = new ActualSensorsViewModel(connection);
            this.GridManagementVM = new ActualGridManagementViewModel(connection);

            // The selection is restored before StartUpdate, so the first non-initial tick reads
            // the page that was showing when settings were saved.
            this.SelectedActualInverterData = Settings.Default.CurrentSelectedActualInverterData;

            // This only builds the worker. Nothing is read until ReadParameters starts the timer.
            this.StartUpdate();
        }

        /// <summary>
        /// Gets the actual AC View Model.
        /// </summary>
        public ActualACViewModel ActualACVM { get; private set; }

        /// <summary>
        /// Gets the actual production View Model.
        /// </summary>
        public ActualProductionViewModel ProductionVM { get; private set; }

        /// <summary>
        /// Gets the actual DC View Model.
        /// </summary>
        public ActualDCViewModel ActualDCVM { get; private set; }

        /// <summary>
        /// Gets the actual sensors View Model.
        /// </summary>
        public ActualSensorsViewModel SensorsVM { get; private set; }

        /// <summary>
        /// Gets the inverter parameters View Model.
        /// </summary>
        public ActualGridManagementViewModel GridManagementVM { get; private set; }

        /// <summary>
        /// Gets or sets the current selected language of the program.
        /// </summary>
        public CultureInfo CultureLanguage
        {
            get
            {
                return this.cultureLanguage;
            }

            set
            {
                // Setting the same culture again returns early, so children are not re-localized
                // and UpdateValues is not rerun for nothing. The first assignment always goes
                // through because the field starts null.
                if (this.cultureLanguage != null && this.cultureLanguage.Equals(value))
                {
                    return;
                }

                this.cultureLanguage = value;
                this.RaisePropertyChanged("CultureLanguage");
                this.UpdateLanguageSettings();
            }
        }

        /// <summary>
        /// Gets the localized ID descriptions of the actual inverter data.
        /// </summary>
        public IDictionary<int, string> ActualInverterDataValues
        {
            get
            {
                // A fresh copy is returned on each get, so a binding cannot change the language
                // manager's own table.
                return new Dictionary<int, string>(LanguageManager.GetActualInverterValuesEnumNamePairs());
            }
        }

        /// <summary>
        /// Gets or sets the ID of the currently selected information to be displayed.
        /// </summary>
        public int SelectedActualInverterData
        {
            get
            {
                return this.selectedActualInverterData;
            }

            set
            {
                this.selectedActualInverterData = value;
                this.RaisePropertyChanged("SelectedActualInverterData");
            }
        }

        #region Basic View Model Functions
        /// <summary>
        /// Initializes the background worker for the actual data update
        /// </summary>
        public void StartUpdate()
        {

            FlowLog4Net.Info(
                "InitActualInverterBackgroundWorker ActualInverterDataViewModel entered");

            // Each restart reads every child once before it falls back to reading only the
            // selected page.
            this.isFirstLoad = true;

            // A new worker is made on each start. The old one keeps its handlers, so StopUpdate
            // should run before StartUpdate is called again.
            this.readActualInverterDataWorker = new BackgroundWorker();
            this.readActualInverterDataWorker.WorkerSupportsCancellation = true;
            this.readActualInverterDataWorker.WorkerReportsProgress = true;

            this.readActualInverterDataWorker.DoWork += this.ReadActualInverterDataWork;
            this.readActualInverterDataWorker.RunWorkerCompleted += this.UpdateUIParameters;
            this.readActualInverterDataWorker.ProgressChanged += this.ReadActualDataProgressChanged;

            FlowLog4Net.Info(
                "InitActualInverterBackgroundWorker ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Stop updating the actual data.
        /// </summary>
        public void StopUpdate()
        {
            this.CloseActualInverterBackgroundWorker();

            this.ActualACVM.MinWidthIsSet = false;
            this.ProductionVM.MinWidthIsSet = false;
            this.ActualDCVM.MinWidthIsSet = false;
            this.SensorsVM.MinWidthIsSet = false;
            this.GridManagementVM.MinWidthIsSet = false;
        }

        /// <summary>
        /// Refresh the system of units on downlevel elements.
        /// </summary>
        public override void RefreshSystemOfUnits()
        {
            this.ActualACVM.RefreshSystemOfUnits();
            this.ProductionVM.RefreshSystemOfUnits();
            this.ActualDCVM.RefreshSystemOfUnits();
            this.SensorsVM.RefreshSystemOfUnits();
            this.GridManagementVM.RefreshSystemOfUnits();
        }
        #endregion

        /// <summary>
        /// Reads parameters for the connected hardware.
        /// </summary>
        public void ReadParameters()
        {
            FlowLog4Net.Info(
                "ReadParameters ActualInverterDataViewModel entered");

            // The first tick comes 5 s after this call and then every 5 s. Each tick suspends the
            // timer itself, and UpdateUIParameters re-arms it, so reads never overlap.
            this.timerActualInverterData = new Timer(
                this.UpdateActualData,
                null,
                5000,
                5000);

            FlowLog4Net.Info(
                "ReadParameters ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Close the BackgroundWorker object, if it exists
        /// </summary>
        private void CloseActualInverterBackgroundWorker()
        {
            FlowLog4Net.Info(
                "CloseActualInverterBackgroundWorker ActualInverterDataViewModel entered");

            // This flag is set to true in StartUpdate, so in practice this check only guards
            // against a worker built somewhere else.
            if (this.readActualInverterDataWorker.WorkerSupportsCancellation)
            {
                this.DisableActualDataUpdate();
            }

            FlowLog4Net.Info(
                "CloseActualInverterBackgroundWorker ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Updates the currently displayed information on program start and interval.
        /// </summary>
        /// <param name="stateInfo">Required for declarating the thumbnail, currently null.</param>
        private void UpdateActualData(object stateInfo)
        {
            FlowLog4Net.Info(
                "UpdateActualData ActualInverterDataViewModel entered");

            if (this.timerActualInverterData != null)
            {
                // The timer is paused while a read runs, so a slow read is not queued again.
                // Change(-1, -1) is Timeout.Infinite for both the due time and the period.
                this.timerActualInverterData.Change(-1, -1);
            }

            // If the worker is still busy, the tick is dropped. The timer stays paused until the
            // busy run completes and re-arms it.
            if (!this.readActualInverterDataWorker.IsBusy)
            {
                this.readActualInverterDataWorker.RunWorkerAsync();
            }

            FlowLog4Net.Info(
                "UpdateActualData ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Wrapper function for reading all actual inverter data.
        /// </summary>
        private void ReadAllValues()
        {
            FlowLog4Net.Info(
                "ReadAllValues ActualInverterDataViewModel entered");

            // Cancellation is checked before each child read, so a stop request skips the rest of
            // the first full read.
            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.ActualACVM.ReadParameters();
            }

            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.ProductionVM.ReadParameters();
            }

            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.ActualDCVM.ReadParameters();
            }

            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.SensorsVM.ReadParameters();
            }

            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.GridManagementVM.ReadParameters();
            }

            this.UpdateAllValues();

            FlowLog4Net.Info(
                "ReadAllValues ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Wrapper function for updating all actual inverter data.
        /// </summary>
        private void UpdateAllValues()
        {
            FlowLog4Net.Info(
                "UpdateAllValues ActualInverterDataViewModel entered");

            // Sensors are left out here and in UpdateUIParameters. Their view model is only read,
            // not refreshed through UpdateValues.
            if (!this.readActualInverterDataWorker.CancellationPending)
            {
                this.ActualACVM.UpdateValues();
                this.ProductionVM.UpdateValues();
                this.ActualDCVM.UpdateValues();
                this.GridManagementVM.UpdateValues();
            }

            FlowLog4Net.Info(
                "UpdateAllValues ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Read working function for the actual data background worker.
        /// </summary>
        /// <param name="sender">Source of the Work event.</param>
        /// <param name="e">Information for the Work event.</param>
        private void ReadActualInverterDataWork(object sender, DoWorkEventArgs e)
        {
            FlowLog4Net.Info(
                "ReadActualInverterDataWork ActualInverterDataViewModel entered");

            // The worker runs on a pool thread, so the saved UI language is applied again before
            // any localized text is built.
            LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);

            if (this.readActualInverterDataWorker.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    // A missing connection or handler stops the timer for good. Only a new
                    // ReadParameters call restarts polling.
                    if (this.Connection == null || this.Connection.ConnectHandler == null || e.Cancel)
                    {
                        this.DisableActualDataUpdate();
                        this.readActualInverterDataWorker.CancelAsync();
                    }
                    else
                    {
                        // Progress is always reported as 0. It marks the start of a read, not a
                        // share of work done.
                        this.readActualInverterDataWorker.ReportProgress(0);
                        if (this.isFirstLoad)
                        {
                            this.ReadAllValues();
                            this.isFirstLoad = false;
                        }
                        else
                        {
                            // The case numbers must match ActualInverterValuesEnum as cast in
                            // UpdateUIParameters: 0 AC, 1 DC, 2 Sensors, 3 Production, 4 Grid
                            // Management. Any other value reads nothing.
                            switch (this.SelectedActualInverterData)
                            {
                                case 3: // production
                                    if (!this.readActualInverterDataWorker.CancellationPending)
                                    {
                                        this.ProductionVM.ReadParameters();
                                    }

                                    break;
                                case 1: // DC
                                    if (!this.readActualInverterDataWorker.CancellationPending)
                                    {
                                        this.ActualDCVM.ReadParameters();
                                    }

                                    break;
                                case 0: // AC
                                    if (!this.readActualInverterDataWorker.CancellationPending)
                                    {
                                        this.ActualACVM.ReadParameters();
                                        // AC also forces its values on the worker thread. The
                                        // completed handler calls UpdateValues on AC again.
                                        this.ActualACVM.ForceUpdateValues();
                                    }

                                    break;
                                case 2: // Sensors
                                    if (!this.readActualInverterDataWorker.CancellationPending)
                                    {
                                        this.SensorsVM.ReadParameters();
                                    }

                                    break;
                                case 4: // Grid Management
                                    if (!this.readActualInverterDataWorker.CancellationPending)
                                    {
                                        this.GridManagementVM.ReadParameters();
                                    }

                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any read error ends polling. The timer is disposed and stays off until
                    // ReadParameters runs again.
                    FlowLog4Net.Error("Error while reading actual inverter parameters.", ex);
                    this.DisableActualDataUpdate();
                    this.readActualInverterDataWorker.CancelAsync();
                    // Setting Cancel makes RunWorkerCompleted report Cancelled, and CancelAsync
                    // above sets CancellationPending. Together they stop UpdateUIParameters from
                    // re-arming the timer.
                    e.Cancel = true;
                }
            }

            FlowLog4Net.Info(
                "ReadActualInverterDataWork ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Stops the actual data update.
        /// </summary>
        private void DisableActualDataUpdate()
        {
            if (this.timerActualInverterData != null)
            {
                // The timer is paused before it is disposed, and the field is set to null. Later
                // re-arm attempts then see null and do nothing.
                this.timerActualInverterData.Change(-1, -1);
                this.timerActualInverterData.Dispose();
                this.timerActualInverterData = null;
            }

            this.readActualInverterDataWorker.CancelAsync();
        }

        /// <summary>
        /// Update the actual data window after the read worker has completed.
        /// </summary>
        /// <param name="sender">Source of the RunWorkerCompleted event.</param>
        /// <param name="e">Information about the completed event.</param>
        private void UpdateUIParameters(object sender, RunWorkerCompletedEventArgs e)
        {
            FlowLog4Net.Info(
                "UpdateUIParameters ActualInverterDataViewModel entered");

            // The UI is skipped and the timer stays paused only when a cancel was requested and
            // the run also ended cancelled. Either one alone still refreshes the view and restarts
            // the 5 s cycle.
            if (!this.readActualInverterDataWorker.CancellationPending || !e.Cancelled)
            {
                switch ((Business.Enums.ActualInverterValuesEnum)this.SelectedActualInverterData)
                {
                    case Business.Enums.ActualInverterValuesEnum.Production:
                        this.ProductionVM.UpdateValues();
                        break;
                    case Business.Enums.ActualInverterValuesEnum.DC:
                        this.ActualDCVM.UpdateValues();
                        break;
                    case Business.Enums.ActualInverterValuesEnum.AC:
                        this.ActualACVM.UpdateValues();
                        break;
                    case Business.Enums.ActualInverterValuesEnum.Sensors:
                        break;
                    case Business.Enums.ActualInverterValuesEnum.GridManagement:
                        this.GridManagementVM.UpdateValues();
                        break;
                }

                if (this.timerActualInverterData != null)
                {
                    // The timer is restarted at 5 s here, after the UI update, so the gap between
                    // reads counts from the end of the last read.
                    this.timerActualInverterData.Change(5000, 5000);
                }
            }

            FlowLog4Net.Info(
                "UpdateUIParameters ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Action for the progress of read actual inverter values.
        /// </summary>
        /// <param name="sender">Source of the progress changed event.</param>
        /// <param name="e">Information about the progress changed event.</param>
        private void ReadActualDataProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            FlowLog4Net.Info(
                "ReadActualDataProgressChanged ActualInverterDataViewModel entered");

            // This is stored in a public field with no change notification, so bindings do not see
            // it change.
            this.backgroundWorkerProgress = e.ProgressPercentage;

            FlowLog4Net.Info(
                "ReadActualDataProgressChanged ActualInverterDataViewModel exited");
        }

        /// <summary>
        /// Reload values with the new language on the window.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            FlowLog4Net.Info(
                "UpdateLanguageSettings ActualInverterDataViewModel entered");

            this.ActualACVM.CultureLanguage = this.CultureLanguage;
            this.ActualACVM.UpdateValues();

            this.ProductionVM.CultureLanguage = this.CultureLanguage;
            this.ProductionVM.UpdateValues();

            this.ActualDCVM.CultureLanguage = this.CultureLanguage;
            this.ActualDCVM.UpdateValues();

            // Sensors only gets the culture. Its values are not refreshed here.
            this.SensorsVM.CultureLanguage = this.CultureLanguage;

            this.GridManagementVM.CultureLanguage = this.CultureLanguage;
            this.GridManagementVM.UpdateValues();

            FlowLog4Net.Info(
                "UpdateLanguageSettings ActualInverterDataViewModel exited");
        }
    }
}
