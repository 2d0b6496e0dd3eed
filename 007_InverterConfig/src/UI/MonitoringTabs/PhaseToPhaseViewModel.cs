/*
 * Configures the phase-to-phase grid-monitoring tab. It builds four monitoring levels on the UI
 * dispatcher, and for each enabled minimum or maximum side it attaches a voltage adapter and a
 * disconnection-time adapter, indexed by that level's position. It also supplies the localized
 * captions. InitMonitoringLevelsContents walks MonitoringLevels, so it depends on
 * CreateMonitoringLevels having filled the collection first.
 */
using System;
using Business;
using Business.ParameterAdapters;
using InverterConfig.UI.GridMonitoring;
using System.Collections.ObjectModel;
using System.Windows;
using Business.DeviceCapabilities;
using Business.Passwords;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    public class PhaseToPhaseViewModel : GridMonitoringTabBase
    {
        public PhaseToPhaseViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        { }

        public override GridOptions TabKey
        {
            get
            {
                return GridOptions.PhaseToPhaseGrid;
            }
        }

        protected override void CreateMonitoringLevels()
        {
            // Dispatcher.Invoke is synchronous, so the new collection is complete on the UI thread
            // before this method returns.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MonitoringLevels = new ObservableCollection<GridMonitoringLevel>();
                // The four levels are identical: values are in percent and times in seconds. The
                // number of entries here sets how many levels get adapters.
                MonitoringLevels.Add(new GridMonitoringLevel() { ValueUnit = "%", DtUnit = "s"});
                MonitoringLevels.Add(new GridMonitoringLevel() { ValueUnit = "%", DtUnit = "s"});
                MonitoringLevels.Add(new GridMonitoringLevel() { ValueUnit = "%", DtUnit = "s"});
                MonitoringLevels.Add(new GridMonitoringLevel() { ValueUnit = "%", DtUnit = "s"});
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // The loop index doubles as the parameter index: level 2 gets adapters built with
            // index 2 for both its voltage limit and its disconnection time.
            for (ushort level = 0; level < MonitoringLevels.Count; level++)
            {
                // A disabled side is skipped, so it gets no adapter from this method.
                if (!MonitoringLevels[level].MinDisabled)
                {
                    MonitoringLevels[level].MinValue = new MinimumVoltageParameterAdapter(PDParamEnum.MinimumVoltageOptParam, level);
                    MonitoringLevels[level].MinDt = new DisconnectionTimeParameterAdapter(PDParamEnum.MinimumVoltageDisconnectionTimeOptParam, level);
                }

                if (!MonitoringLevels[level].MaxDisabled)
                {
                    MonitoringLevels[level].MaxValue = new MaximumVoltageParameterAdapter(PDParamEnum.MaximumVoltageOptParam, level);
                    MonitoringLevels[level].MaxDt = new DisconnectionTimeParameterAdapter(PDParamEnum.MaximumVoltageDisconnectionTimeOptParam, level);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumVoltageField;
            MinDtText = CountryBasedSettingsWindow.MinimumVoltageDisconnectionField;
            MaxValueText = CountryBasedSettingsWindow.MaximumVoltageField;
            MaxDtText = CountryBasedSettingsWindow.MaximumVoltageDisconnectionField;
            TabName = Resources.MainWindow.PhaseToPhaseMonitoring;
        }
    }
}
