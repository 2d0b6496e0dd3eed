/*
 * Frequency-limit tab of the grid monitoring view. It builds four monitoring levels, each with a
 * lower and an upper frequency threshold in Hz and a disconnection time in seconds, and links
 * every enabled bound to a device parameter adapter. The adapter's first argument selects the
 * parameter: 904 and 905 serve the minimum side, 906 and 907 the maximum side. The second argument
 * is the level index, so the third level's upper limit is (906, 2). InitMonitoringLevelsContents
 * indexes MonitoringLevels, so CreateMonitoringLevels must have run before it.
 */
using System;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using GalaSoft.MvvmLight.Command;
using InverterConfig.Resources;
using InverterConfig.UI.GridMonitoring;
using System.Windows;

namespace InverterConfig.UI.MonitoringTabs
{
    public class ActualFrequencyViewModel : GridMonitoringTabBase
    {
        public ActualFrequencyViewModel(Business.Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            // Of the tabs shown, only this one sets AlwaysShowPositiveSign, and it does so before
            // any level exists.
            AlwaysShowPositiveSign = true;
        }

        public override GridOptions TabKey
        {
            get { return GridOptions.FrequencyMonitoring; }
        }

        protected override void CreateMonitoringLevels()
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the new
            // collection is complete when this method returns, even if it is called from a worker
            // thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MonitoringLevels = new System.Collections.ObjectModel.ObservableCollection<GridMonitoringLevel>();
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "Hz", DtUnit="s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "Hz", DtUnit = "s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "Hz", DtUnit = "s" });
                MonitoringLevels.Add(new GridMonitoringLevel { ValueUnit = "Hz", DtUnit = "s" });
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                // A level with MinDisabled set keeps whatever MinValue and MinDt it already had;
                // the MaxDisabled check below works the same way for the upper side.
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new MinimumFrequencyParameterAdapter(904, i);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(905, i);
                }

                if (!MonitoringLevels[i].MaxDisabled)
                {
                    MonitoringLevels[i].MaxValue = new MaximumFrequencyParameterAdapter(906, i);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(907, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumFrequencyField;
            MinDtText = CountryBasedSettingsWindow.MinimumFrequencyDisconnectionField;
            MaxValueText = CountryBasedSettingsWindow.MaximumFrequencyField;
            MaxDtText = CountryBasedSettingsWindow.MaximumFrequencyDisconnectionField;
            TabName = Resources.MainWindow.ActualFrequencyCutoffText;
        }       
    }
}
