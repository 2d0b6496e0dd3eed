using System.Collections.ObjectModel;
using System.Windows;
using Business;
using System;
using System.Windows.Controls;
using Business.Passwords;
using Business.ParameterAdapters;
using InverterConfig.UI.GridMonitoring;

namespace InverterConfig.UI.AnalogInputs
{
    /// <summary>
    /// ViewModel class to be used to configure the thresholds that will trigger monitoring warnings/faults
    /// for the devices that have fix settings (OVGR-One voltage level) or sensors which cannot be configured
    /// (external monitoring sensor, AFCI)
    /// </summary>
    public class SensorMonitoringGridViewModel : MonitoringGridViewModel
    {
        //each device has two monitoring tresholds, voltage and cut off time, that are identified by their id which must
        //be sent as a parameter here
        public ushort MinVoltageParameter { get; set; }

        public ushort MinDtParameter { get; set; }

        public ushort MaxVoltageParameter { get; set; }

        public ushort MaxDtParameter { get; set; }

        /// <summary>
        /// Constructor for the viewmodel, will be called either when it is initialized from the xaml resource bundle file or when viewing the AI screen
        /// </summary>
        /// <param name="connection">Connection object to be used for sending CAN compliant commands to the inverter</param>
        /// <param name="passwordService">PasswordService object to be used to read the current password level</param>
        public SensorMonitoringGridViewModel(Connection connection, PasswordService passwordService) : base(connection, passwordService)
        {
            // Only column headers are shown, replacing the base class default of All.
            this.HeadersVisibility = DataGridHeadersVisibility.Column;
        }

        protected override void CreateMonitoringLevels()
        {
            // MonitoringLevels is bound to the grid, so it is replaced on the dispatcher thread.
            Application.Current.Dispatcher.Invoke(
               new Action(
                   () =>
                   {
                       //this viewmodel is used to send settings for AFCI, external monitoring sensor or OVGR sensors, which all don't use unit levels therefore it will be one unit only
                       this.MonitoringLevels = new ObservableCollection<GridMonitoringLevel>();
                       this.MonitoringLevels.Add(new GridMonitoringLevel
                       {
                           ValueUnit = "V",
                           DtUnit = "s",

                       });
                   }));
        }

        protected override void InitMonitoringLevelsContents()
        {
            // There is only one level, so i is always 0. It is passed as the adapter index.
            for (byte i = 0; i < this.MonitoringLevels.Count; i++)
            {
                this.MonitoringLevels[i].MinValue = new MonitoringSensorParameterAdapter(this.MinVoltageParameter, i);//the level's index will be passed
                this.MonitoringLevels[i].MinDt = new MonitoringSensorDisconnectionTimeParameterAdapter(this.MinDtParameter, i);
                this.MonitoringLevels[i].MaxValue = new MonitoringSensorParameterAdapter(this.MaxVoltageParameter, i);
                this.MonitoringLevels[i].MaxDt = new MonitoringSensorDisconnectionTimeParameterAdapter(this.MaxDtParameter, i);
            }
        }

        protected override void RefreshTexts()
        {
            this.MinValueText = Resources.AnalogueInputWindow.VoltageTresholdMin;
            this.MinDtText = Resources.AnalogueInputWindow.CutOffTimeMin;
            this.MaxValueText = Resources.AnalogueInputWindow.VoltageTresholdMax;
            this.MaxDtText = Resources.AnalogueInputWindow.CutOffTimeMax;
        }
    }
}
