/*
 * Voltage-limit tab of the grid monitoring view. It builds four monitoring levels, each with a
 * lower and an upper voltage threshold in percent and a disconnection time in seconds, and
 * attaches device parameter adapters to every bound not flagged as disabled. Parameters 900 and
 * 901 feed the minimum side and 902 and 903 the maximum side. The level index is the adapter's
 * second argument, so level 0's lower threshold is (900, 0).
 */
using System;
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using GalaSoft.MvvmLight.Command;
using InverterConfig.UI.GridMonitoring;
using InverterConfig.Resources;
using System.Windows;

namespace InverterConfig.UI.MonitoringTabs
{
    public class ActualVoltageViewModel : GridMonitoringTabBase
    {
        public ActualVoltageViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
        }

        public override GridOptions TabKey
        {
            get { return GridOptions.VoltageMonitoring; }
        }

        protected override void CreateMonitoringLevels()
        {
            // The collection is built inside Dispatcher.Invoke, so it is created on the UI thread
            // and is fully populated before this method returns.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MonitoringLevels = new System.Collections.ObjectModel.ObservableCollection<GridMonitoringLevel>();
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "%", DtUnit="s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "%", DtUnit = "s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "%", DtUnit = "s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "%", DtUnit = "s" });  
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                // A level with MinDisabled set gets no minimum adapters here, and a level with
                // MaxDisabled set gets no maximum adapters; levels created above set neither flag,
                // so all four get both sides.
                if (!MonitoringLevels[i].MinDisabled)
                {                   
                    MonitoringLevels[i].MinValue = new MinimumVoltageParameterAdapter(900, i);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(901, i);
                }

                if (!MonitoringLevels[i].MaxDisabled)
                {                    
                    MonitoringLevels[i].MaxValue = new MaximumVoltageParameterAdapter(902, i);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(903, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumVoltageField;
            MinDtText = CountryBasedSettingsWindow.MinimumVoltageDisconnectionField;
            MaxValueText = CountryBasedSettingsWindow.MaximumVoltageField;
            MaxDtText = CountryBasedSettingsWindow.MaximumVoltageDisconnectionField;
            TabName = Resources.MainWindow.ActualVoltageCutoffText;
        }
    }
}
