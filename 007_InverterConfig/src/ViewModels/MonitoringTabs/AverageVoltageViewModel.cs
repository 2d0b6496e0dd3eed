/*
 * Defines the average-voltage monitoring tab as four grid monitoring levels of voltage limits and
 * times. It builds the levels on the UI thread, and then fills each enabled side with adapters
 * keyed by parameter id and level index. It uses the same adapter types as the actual-voltage tab
 * but its own ids, 166 to 169, and its own time captions.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Business;
using Business.Constants;
using Business.Enums;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using Business.ParameterAdapters;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class AverageVoltageViewModel : GridControlViewModel
    {
        #region Contructors
        public AverageVoltageViewModel(Connection connection)
            : base(connection)
        {

        }
        #endregion Constructors

        #region Methods
        
        protected override void CreateMonitoringLevels()
        {
            // Invoke blocks until the UI thread has created the collection, so the filling step
            // can index it right away.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MonitoringLevels = new ObservableCollection<GridMonitoringLevel>();
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Voltage,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Voltage,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Voltage,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Voltage,
                    DtUnit = MeasurementUnits.Second
                });
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // Every level here is fully enabled, so each of the four gets ids 166 and 167 on its
            // minimum side and 168 and 169 on its maximum side. Level 3, for example, gets (166,
            // 3) through (169, 3).
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new MinimumVoltageParameterAdapter(
                        166,
                        i, NominalVoltage);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(
                        167, i);
                }
                if (!MonitoringLevels[i].MaxDisabled)
                {
                    MonitoringLevels[i].MaxValue = new MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter(
                        168, i, NominalVoltage, Connection.DeviceType);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(
                        169, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumVoltageField;
            // Both time captions use the average field resource, not the disconnection one used by
            // the actual-voltage tab.
            MinDtText = CountryBasedSettingsWindow.MinimumVoltageAverageField;
            MaxValueText = CountryBasedSettingsWindow.MaximumVoltageField;
            MaxDtText = CountryBasedSettingsWindow.MaximumVoltageAverageField;
        }

        #endregion Methods
    }
}
