/*
 * Drives the analog input screen. ReadFill queues one flag per sensor slot on AvailableSensorsPid,
 * then the selected-sensor value on parameter 1190. LoadSensors turns each enabled, permitted
 * sensor detail into a SensorViewModel that wraps a grid or chart child view model. It then picks
 * the selected sensor from the stored value and has every child read its parameters. ControlsList
 * is addressed by absolute position, so the flags and the selected-sensor adapter must already
 * hold their values when LoadSensors runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Business;
using Business.AnalogInputs;
using Business.ParameterAdapters;
using Business.Passwords;
using InverterConfig.Resources;

namespace InverterConfig.UI.AnalogInputs
{
    public class AnalogInputViewModel : SavingViewModel
    {
        /// <summary>
        /// A flag equal to this value shows the sensor; any other value, such as 0 or 2, hides it.
        /// </summary>
        private const short SENSOR_ENABLED = 1;
        /// <summary>
        /// Parameter id read at indices 0 to 4, giving one enable flag per sensor type.
        /// </summary>
        public ushort AvailableSensorsPid { get; set; }

        public ushort SelectedSensorIndex { get; set; }

        /// <summary>
        /// Position in ControlsList of the selected-sensor adapter, directly after the five flags
        /// at 0 to 4.
        /// </summary>
        const int SELECTED_SENSOR = 5;

        private string title;

        private ObservableCollection<SensorViewModel> sensors;

        private SensorViewModel selectedSensor;
        

        public AnalogInputViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            this.Sensors = new ObservableCollection<SensorViewModel>();
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public ObservableCollection<SensorViewModel> Sensors
        {
            get { return this.sensors; }
            set
            {
                this.sensors = value;
                this.RaisePropertyChanged("Sensors");
            }
        }


        public SensorViewModel SelectedSensor
        {
            get { return this.selectedSensor; }
            set
            {
                this.selectedSensor = value;
                this.RaisePropertyChanged("SelectedSensor");

            }
        }

        /// <summary>
        /// The flags sit at positions 0 to 4 and the selection at position 5. AddGridSensor,
        /// AddChartSensor, SetSelectedSensor and UpdateSelectedSensor read these by absolute index,
        /// so inserting anything before them shifts every lookup.
        /// </summary>
        protected override void ReadFill()
        {
            base.ReadFill();

            // Five flags, one for each entry in AvailableSensors. A sensor type's enum value is
            // used as the position of its flag.
            for (ushort i = 0; i < 5; i++)
            {
                this.ControlsList.Add
                    (new ByteParameterAdapter(this.AvailableSensorsPid , i));

            }

            //get selected AI
            this.ControlsList.Add
                (new UintParameterAdapter(1190, this.SelectedSensorIndex));

        }



        /// <summary>
        /// Steps run in order: sensors are added synchronously, then the selection is made from the
        /// list, then children read their values. If no sensor is added, SetSelectedSensor's First
        /// throws InvalidOperationException.
        /// </summary>
        public void LoadSensors(List<SensorDetails> allSensorDetails)
        {
            foreach (SensorDetails sensorDetails in allSensorDetails)
            {
                this.AddSensor(sensorDetails);
            }

            this.SetSelectedSensor();

            this.ReadSensorParameters();
            // Only chart content has a chart to draw; grid content is skipped.
            if (this.SelectedSensor.Content is SensorChartViewModel)
                (this.SelectedSensor.Content as SensorChartViewModel).DrawChart();
        }

        private void SetSelectedSensor()
        {
            // The stored double is cast to SensorType, so a value of 1.0 matches the sensor whose
            // enum value is 1.
            var selectedSensor = this.Sensors.FirstOrDefault(s => s.SensorType == (SensorType)this.ControlsList[SELECTED_SENSOR].ControlValue);

            // Falls back to the first added sensor when the stored type is disabled or was
            // filtered out.
            this.SelectedSensor = selectedSensor ?? this.sensors.First();
        }

        private void ReadSensorParameters()
        {
            foreach (var sensor in Sensors)
            {
                sensor.Content.ReadParameters();
            }
        }


        private void AddSensor(SensorDetails sensorDetails)
        {
            // AFCI is dropped when the active password level, compared as an int, is below 40;
            // level 30, for example, hides it.
            if (sensorDetails.SensorType == SensorType.AFCI && (int)passwordService.GetActivePasswordLevel() < 40)
            {
                return;
            }

            else if (sensorDetails is GridSensorDetails)
            {
                this.AddGridSensor(sensorDetails as GridSensorDetails);
            }

            else if (sensorDetails is ChartSensorDetails)
            {
                this.AddChartSensor(sensorDetails as ChartSensorDetails);
            }
        }

        private void AddGridSensor(GridSensorDetails sensorDetails)
        {
            // The short constant is compared against the double value of the flag at the sensor
            // type's position.
            if (this.ControlsList[(int)sensorDetails.SensorType].ControlValue == SENSOR_ENABLED)
            {
                var sensor = new SensorViewModel
                                {
                                    SensorName = sensorDetails.SensorName,
                                    SensorType = sensorDetails.SensorType,
                                    Content = new SensorMonitoringGridViewModel(this.Connection, this.passwordService)
                                        {
                                            MinVoltageParameter = sensorDetails.MinVoltageParameter,
                                            MinDtParameter = sensorDetails.MinDtParameter,
                                            MaxVoltageParameter = sensorDetails.MaxVoltageParameter,
                                            MaxDtParameter = sensorDetails.MaxDtParameter
                                        }
                                };
                // Save errors raised by the child are shown through this view model's message box.
                sensor.Content.ErrorWhenSave += this.ChildVMErrorWhenSaveHandler;
                // Invoke is synchronous, so the sensor is already in the UI-bound collection when
                // SetSelectedSensor runs afterward.
                Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                        {
                            this.Sensors.Add(sensor);
                        }));
            }

        }

        void ChildVMErrorWhenSaveHandler(object sender, string message, System.Windows.MessageBoxImage icon)
        {
            this.ShowMessageBox(message,icon);
        }

        private void AddChartSensor(ChartSensorDetails sensorDetails)
        {
            if (this.ControlsList[(int)sensorDetails.SensorType].ControlValue == SENSOR_ENABLED)
            {
                var sensor = new SensorViewModel
                {
                    SensorType = sensorDetails.SensorType,
                    SensorName = sensorDetails.SensorName,
                    Content = new SensorChartViewModel(this.Connection, this.passwordService)
                    {
                        ChartSensorIndex = sensorDetails.ChartSensorIndex,
                        MeasurementUnit = sensorDetails.MeasurementUnit
                    }
                };
                sensor.Content.ErrorWhenSave += this.ChildVMErrorWhenSaveHandler;
                Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                    {
                        this.Sensors.Add(sensor);
                    }));
            }
        }

        public void UpdateSelectedSensor()
        {
            // Writes the current sensor's enum value into position 5 as a double. SelectedSensor
            // must be non-null.
            this.ControlsList[SELECTED_SENSOR].ControlValue = (double)this.SelectedSensor.SensorType;
        }

    }
}
