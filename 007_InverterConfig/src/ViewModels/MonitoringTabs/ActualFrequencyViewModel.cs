/*
 * Defines the actual-frequency monitoring tab as four grid monitoring levels, each with a minimum
 * and a maximum frequency limit and a disconnection time for each side. CreateMonitoringLevels
 * builds the empty levels on the UI thread. InitMonitoringLevelsContents then gives every enabled
 * side of every level its parameter adapters, keyed by a parameter id and the level index.
 * RefreshTexts supplies the four column captions from the localized resources.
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
    public class ActualFrequencyViewModel : GridControlViewModel
    {
        #region Contructors
        public ActualFrequencyViewModel(Connection connection)
            : base(connection)
        {

        }
        #endregion Constructors  
        
        #region Methods

        protected override void CreateMonitoringLevels()
        {
            // Dispatcher.Invoke runs the block synchronously on the UI thread, so the new
            // collection already exists when this method returns and was created on the thread
            // that binds to it.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MonitoringLevels = new ObservableCollection<GridMonitoringLevel>();
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Frequency,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Frequency,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Frequency,
                    DtUnit = MeasurementUnits.Second
                });
                MonitoringLevels.Add(new GridMonitoringLevel()
                {
                    ValueUnit = MeasurementUnits.Frequency,
                    DtUnit = MeasurementUnits.Second
                });
            }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // Relies on CreateMonitoringLevels having run, because it reads the collection and
            // each level's disabled flags. None of the four levels here sets a flag, so every
            // level gets all four adapters. The index i goes to each adapter, so level 2 gets
            // (162, 2) and (163, 2) on its minimum side and (164, 2) and (165, 2) on its maximum
            // side.
            for (ushort i = 0; i < MonitoringLevels.Count; i++)
            {
                if (!MonitoringLevels[i].MinDisabled)
                {
                    MonitoringLevels[i].MinValue = new MinimumFrequencyParameterAdapter(
                        162, i, NominalFrequency);
                    MonitoringLevels[i].MinDt = new DisconnectionTimeParameterAdapter(
                        163, i);
                }
                if (!MonitoringLevels[i].MaxDisabled)
                {
                    MonitoringLevels[i].MaxValue = new MaximumFrequencyParameterAdapter(
                       164, i, NominalFrequency);
                    MonitoringLevels[i].MaxDt = new DisconnectionTimeParameterAdapter(
                        165, i);
                }
            }
        }

        protected override void RefreshTexts()
        {
            MinValueText = CountryBasedSettingsWindow.MinimumFrequencyField;
            MinDtText = CountryBasedSettingsWindow.MinimumFrequencyDisconnectionField;
            // MaxValueText uses the maximum-frequency field resource.
            MaxValueText = CountryBasedSettingsWindow.MaximumFrequencyField;
            MaxDtText = CountryBasedSettingsWindow.MaximumFrequencyDisconnectionField;
        }
        
        #endregion Methods
    }
}
