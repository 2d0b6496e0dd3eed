/*
 * Defines the actual-voltage monitoring tab as four grid monitoring levels, plus two minimum-only
 * levels when the firmware manager reports the 32_04 parameter generation. Each level carries a
 * voltage limit and a disconnection time per side. Levels are built on the UI thread first, then
 * filled with adapters keyed by parameter id and level index, and captions come from the localized
 * resources.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Business;
using Business.Constants;
using Business.Enums;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using Business.ParameterAdapters;
using Business.Managers;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class ActualVoltageViewModel : GridControlViewModel
    {
        #region Contructors
        public ActualVoltageViewModel(Connection connection)
            : base(connection)
        { 

        }
        #endregion Constructors

        #region Methods

        protected override void CreateMonitoringLevels()
        {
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
                // With this generation the tab has six levels instead of four. Levels 4 and 5 set
                // MaxDisabled, so the loop below gives them only minimum adapters and their
                // MaxValue and MaxDt stay null.
                if (FirmwareManager.AreGeneration_32_04_ParametersAvailable)
                {
                    MonitoringLevels.Add(new GridMonitoringLevel()
                    {
                        ValueUnit = MeasurementUnits.Voltage,
                        DtUnit = MeasurementUnits.Second,
                        MaxDisabled = true
                    });
                    MonitoringLevels.Add(new GridMonitoringLevel()
                    {
                        ValueUnit = MeasurementUnits.Voltage,
                        DtUnit = MeasurementUnits.Second,
                        MaxDisabled = true
                    });
                }
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // Ids 158 and 159 serve the minimum side and 160 and 161 the maximum side, and each is
            // paired with the level index. For example, level 4 on newer firmware gets only (158,
            // 4) and (159, 4).
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new MinimumVoltageParameterAdapter(
                        158, i, NominalVoltage);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(
                        159, i);
                }
                if (!MonitoringLevels[i].MaxDisabled)
                {
                    // The maximum-value adapter also receives the connection's device type, while
                    // the minimum adapter gets only the nominal voltage.
                    MonitoringLevels[i].MaxValue = new MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter(
                        160, i, NominalVoltage, Connection.DeviceType);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(
                        161, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumVoltageField;
            MinDtText = CountryBasedSettingsWindow.MinimumVoltageDisconnectionField;
            MaxValueText = CountryBasedSettingsWindow.MaximumVoltageField;
            MaxDtText = CountryBasedSettingsWindow.MaximumVoltageDisconnectionField;
        }

        #endregion Methods
    }
}
