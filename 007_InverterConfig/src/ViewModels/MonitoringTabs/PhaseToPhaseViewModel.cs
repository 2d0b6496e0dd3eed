/*
 * Defines the phase-to-phase cut-off tab as four grid monitoring levels of voltage limits and
 * disconnection times. It builds the levels on the UI thread, then fills each side with cut-off
 * adapters keyed by parameter id and level index, and takes captions from the localized resources.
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
    public class PhaseToPhaseViewModel : GridControlViewModel
    {
        #region Contructors
        public PhaseToPhaseViewModel(Connection connection)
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
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // All four levels are fully enabled: ids 170 and 171 serve the minimum side and 172
            // and 173 the maximum side. Level 1, for example, gets (170, 1) through (173, 1).
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new MinimumCutOffParameterAdapter(
                        170, i, NominalVoltage);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(
                                            171, i);
                }
                if (!MonitoringLevels[i].MaxDisabled)
                {
                    // Built as a local so CanReadMaxVoltage is set before the adapter is assigned
                    // to the level, which raises the level's change notification.
                    var maxValue = new MaximumCutOffParameterAdapter(
                        172, i, NominalVoltage, Connection.DeviceType);
                    // True only when the inverter's parameter list has key 45. The check is
                    // repeated for every enabled level.
                    maxValue.CanReadMaxVoltage = Connection.Inverter.Parameters.ParametersList.ContainsKey((ushort)45);
                    MonitoringLevels[i].MaxValue = maxValue;
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(
                        173, i);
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
