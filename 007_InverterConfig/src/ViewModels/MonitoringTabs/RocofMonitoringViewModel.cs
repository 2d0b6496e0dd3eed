/*
 * Defines the rate-of-change-of-frequency cut-off tab, registered under GridOptions.RocofCutoff,
 * as four grid monitoring levels measured in Hz/s with times in seconds. Only the first level has
 * a maximum side. Levels are built on the UI thread, filled with frequency-change-rate and time
 * adapters keyed by parameter id and level index, and given captions from the localized resources.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Business;
using Business.DeviceCapabilities;
using Business.Passwords;
using InverterConfig.Resources;
using Business.ParameterAdapters;
using InverterConfig.UI.GridMonitoring;

namespace InverterConfig.UI.MonitoringTabs
{
    public class RocofMonitoringViewModel : GridMonitoringTabBase
    {
        #region Contructors
        public RocofMonitoringViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {

        }
        #endregion Constructors

        /// <summary>
        /// Identifies this tab to the GridMonitoringTabBase base class as the RoCoF cut-off option.
        /// </summary>
        public override GridOptions TabKey
        {
            get { return GridOptions.RocofCutoff; }
        }

        #region Methods
        
        protected override void CreateMonitoringLevels()
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MonitoringLevels = new ObservableCollection<GridMonitoringLevel>();
                // Units here are literal strings, not MeasurementUnits constants.
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = "Hz/s",
                    DtUnit = "s"
                });
                // Levels 1 to 3 switch off their maximum side, so only level 0 receives maximum
                // adapters.
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = "Hz/s",
                    DtUnit = "s", 
                    MaxDisabled = true
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = "Hz/s",
                    DtUnit = "s", 
                    MaxDisabled = true
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = "Hz/s",
                    DtUnit = "s", 
                    MaxDisabled = true
                });
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // Minimum sides use ids 174 and 175 with the level index, from (174, 0) to (175, 3).
            // The maximum side exists only on level 0, as (194, 0) and (195, 0). The rate adapters
            // take no nominal value, unlike the frequency and voltage tabs.
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new FrequencyChangeRateParameterAdapter(
                        174, i);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(
                        175, i);
                }
                if (!MonitoringLevels[i].MaxDisabled)
                {
                    MonitoringLevels[i].MaxValue = new FrequencyChangeRateParameterAdapter(
                        194, i);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(
                        195, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumFrequencyChangeRate;
            MinDtText = CountryBasedSettingsWindow.MinimumObservationTime;
            MaxValueText = CountryBasedSettingsWindow.MaximumFrequencyChangeRate;
            MaxDtText = CountryBasedSettingsWindow.MaximumObservationTime;
        }

        #endregion Methods
    }
}
