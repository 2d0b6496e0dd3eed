/*
 * Average-voltage tab of the grid monitoring view: a single level with only an upper voltage limit
 * in percent and its time in seconds. The minimum side is switched off both for the whole tab
 * (MinsCompletelyDisabled) and for the level itself (MinDisabled). As a result only parameters 912
 * and 913 are attached, and RefreshTexts sets only the maximum-side captions.
 */
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using System.Windows.Controls;
using InverterConfig.Resources;
using InverterConfig.UI.GridMonitoring;
using System.Windows;
using System;

namespace InverterConfig.UI.MonitoringTabs
{
    public class AverageVoltageViewModel : GridMonitoringTabBase
    {
        public AverageVoltageViewModel(Connection connection,  PasswordService passwordService)
            : base(connection, passwordService)
        {
            // The grid shows column headers only, with no row headers.
            HeadersVisibility = DataGridHeadersVisibility.Column;
            MinsCompletelyDisabled = true;
        }

        public override GridOptions TabKey
        {
            get { return GridOptions.AverageVoltageMonitoring; }
        }

        protected override void CreateMonitoringLevels()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MonitoringLevels = new System.Collections.ObjectModel.ObservableCollection<GridMonitoringLevel>();
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "%", DtUnit = "s", MinDisabled = true });
            }));      
        }

        protected override void InitMonitoringLevelsContents()
        {
            // The loop runs once, for index 0, because CreateMonitoringLevels adds a single level;
            // that level's MaxDisabled is unset, so both maximum adapters are assigned.
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
                if(!MonitoringLevels[i].MaxDisabled)
                {
                    MonitoringLevels[i].MaxValue = new MaximumVoltageParameterAdapter(912, i);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(913, i);
                }
        }

        protected override void RefreshTexts()
        {
            MaxValueText = CountryBasedSettingsWindow.MaximumVoltageField;
            MaxDtText = CountryBasedSettingsWindow.MaximumVoltageAverageField;
            TabName = Resources.MainWindow.AverageVoltageMonitoring;

        }
    }
}
