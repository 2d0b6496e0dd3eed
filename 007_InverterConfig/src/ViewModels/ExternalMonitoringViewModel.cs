/*
 * Edits the inverter's external monitoring parameters: which sensors are configured, deactivation
 * of internal monitoring, and voltage thresholds and cutoff times for a radiation sensor and a
 * temperature sensor. ReadFill builds all adapters and replaces ControlsList with the nine that
 * this view reads and saves. The two live voltage adapters go to a separate
 * PeriodicReadingViewModel, which ReadFill starts. Saving is blocked when the sensor configuration
 * changed while a special monitoring function is active, and the Is...Visible helpers derive
 * sensor visibility from the selected configuration value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Business;
using Business.Constants;
using Business.Entities;
using Business.Enums;
using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using InverterConfig.Enumerations;
using Business.Utils;
using InverterConfig.Helpers;
using InverterConfig.BusinessMediator;
using InverterConfig.Resources;
using Business.Managers;


namespace InverterConfig.ViewModels
{
    public class ExternalMonitoringViewModel : SavingViewModel
    {
        #region Properties private
        /// <summary>
        /// The adapter fields stay null until ReadFill runs; the two sensor view models are created
        /// by the constructor.
        /// </summary>
        private UshortParameterAdapter deactivateInternalMonitoring;

        private ExternalSensorViewModel radiationSensor;
        private ByteParameterAdapter selectedExternalSensorConfig;
        private UshortParameterAdapter specialMonitoringFunctions;
        private ExternalSensorViewModel temperatureSensor;

        /// <summary>
        /// Both start Collapsed, and no other code in this class assigns them.
        /// </summary>
        private Visibility radiationVisibility;
        private Visibility temperatureVisibility;

        #endregion


        #region constructor
        public ExternalMonitoringViewModel(Business.Connection connection)
            : base(connection)
        {
            InitActiveExternalSensorsList();

            // The periodic reader shares this connection; it gets its adapters and starts only in
            // ReadFill.
            this.ActualVoltageReadingViewModel = new PeriodicReadingViewModel(connection);

            this.RadiationSensor = new ExternalSensorViewModel
                                   {
                                       Title = ExternalMonitoringWindow.SensorOneExternalMonitoring
                                   };

            this.TemperatureSensor = new ExternalSensorViewModel
                                   {
                                       Title = ExternalMonitoringWindow.SensorTwoExternalMonitoring
                                   };

            this.RadiationVisibility = Visibility.Collapsed;
            this.TemperatureVisibility = Visibility.Collapsed;
        }
        #endregion

        #region properties
        /// <summary>
        /// Maps each ExternalMonitoringConfiguration value, as an int, to its display text. The
        /// keys are the same values compared in the Is...Visible helpers.
        /// </summary>
        public IDictionary<int, string> ActiveExternalSensorsList { get; private set; }

        public UshortParameterAdapter DeactivateInternalMonitoring
        {
            get
            {
                return this.deactivateInternalMonitoring;
            }
            set
            {
                this.deactivateInternalMonitoring = value;
                RaisePropertyChanged("DeactivateInternalMonitoring");
            }
        }

        public ExternalSensorViewModel RadiationSensor
        {
            get
            {
                return this.radiationSensor;
            }
            set
            {
                this.radiationSensor = value;
                RaisePropertyChanged("RadiationSensor");
            }
        }

        public ByteParameterAdapter SelectedExternalSensorConfig
        {
            get
            {
                return this.selectedExternalSensorConfig;
            }
            set
            {
                this.selectedExternalSensorConfig = value;
                RaisePropertyChanged("SelectedExternalSensorConfig");
            }
        }

        public UshortParameterAdapter SpecialMonitoringFunctions
        {
            get
            {
                return this.specialMonitoringFunctions;
            }
            set
            {
                this.specialMonitoringFunctions = value;
                RaisePropertyChanged("SpecialMonitoringFunctions");
            }
        }

        public ExternalSensorViewModel TemperatureSensor
        {
            get
            {
                return this.temperatureSensor;
            }
            set
            {
                this.temperatureSensor = value;
                RaisePropertyChanged("TemperatureSensor");
            }
        }

        public Visibility RadiationVisibility 
        {
            get
            {
                return this.radiationVisibility;
            }
            set 
            {
                this.radiationVisibility = value;
                RaisePropertyChanged("RadiationVisibility");
            }
        }

        public Visibility TemperatureVisibility 
        {
            get
            {
                return this.temperatureVisibility;
            }
            set 
            {
                this.temperatureVisibility = value;
                RaisePropertyChanged("TemperatureVisibility");
            }
        }

        public PeriodicReadingViewModel ActualVoltageReadingViewModel { get; set; }
        #endregion

        #region Reading & saving
        protected override void ReadFill()
        {
            base.ReadFill();

            // Where several adapters share one parameter number, the second constructor argument
            // sets each apart: 189 carries four voltage thresholds, 190 two cutoff times and 1195
            // two average voltages, with the two sensors on different positions.
            this.DeactivateInternalMonitoring = new UshortParameterAdapter(188, 0);
            this.SelectedExternalSensorConfig = new ByteParameterAdapter(1194);
            this.SpecialMonitoringFunctions = new UshortParameterAdapter(191, 0);

            // The radiation sensor takes position 3 for its minimum and 2 for its maximum; the
            // temperature sensor below takes 1 and 0.
            this.radiationSensor.MinimumVoltageTreshold = new ExternalSensorVoltageParameterAdapter(189, 3);
            this.radiationSensor.MaximumVoltageTreshold = new ExternalSensorVoltageParameterAdapter(189, 2);
            this.RadiationSensor.CutoffTime = new ExternalSensorCutoffTimeParameterAdapter(190, 0);
            this.radiationSensor.ActualVoltage = new ExternalSensorAverageVoltageParameterAdapter(1195, 0);
            
            this.temperatureSensor.MinimumVoltageTreshold = new ExternalSensorVoltageParameterAdapter(189, 1);
            this.temperatureSensor.MaximumVoltageTreshold = new ExternalSensorVoltageParameterAdapter(189, 0);
            this.TemperatureSensor.CutoffTime = new ExternalSensorCutoffTimeParameterAdapter(190, 1);
            this.temperatureSensor.ActualVoltage = new ExternalSensorAverageVoltageParameterAdapter(1195, 1);

            // Assigns a new list rather than adding, so anything base.ReadFill placed in
            // ControlsList is dropped. Only these nine adapters are in ControlsList afterwards;
            // the ActualVoltage adapters are left out and go to the periodic reader instead.
            this.ControlsList = new List<IParameterAdapter> { this.DeactivateInternalMonitoring,
                                                              this.SelectedExternalSensorConfig,
                                                              this.SpecialMonitoringFunctions,
                                                              this.RadiationSensor.MinimumVoltageTreshold,
                                                              this.RadiationSensor.MaximumVoltageTreshold,
                                                              this.RadiationSensor.CutoffTime,
                                                              this.TemperatureSensor.MinimumVoltageTreshold,
                                                              this.TemperatureSensor.MaximumVoltageTreshold,
                                                              this.TemperatureSensor.CutoffTime
            };

            this.ActualVoltageReadingViewModel.ControlsList.AddRange(new List<IParameterAdapter>() { this.RadiationSensor.ActualVoltage,
                                                                                                        this.TemperatureSensor.ActualVoltage 
            });

            // Monitoring starts as part of every read, after both actual voltage adapters are
            // registered.
            this.ActualVoltageReadingViewModel.StartMonitoring();
        }

        protected override void ProgressSaveView()
        {
            // The SpecialMonitoringFunction parameter reads 255 (ArcFaultModule) 
            // or 1024 (OVGR) if one of those modules is enabled. The external sensor 
            // configuration must not be saved then.
            if (ParametersModified.Any(p => ((SimpleParameterValue)p.Parameter).ParameterNumber == 1194))
            {
                if (this.SpecialMonitoringFunctions.ControlValue == (ushort)SpecialMonitoringFunction.ArcFaultModule)
                {
                    this.OnErrorWhileSave(ExternalMonitoringWindow.ArcFaultActiveMessage, icon: MessageBoxImage.Exclamation);
                    // Returning skips base.ProgressSaveView, so none of the modified parameters
                    // are saved, not only the sensor configuration.
                    return;
                }

                if (this.SpecialMonitoringFunctions.ControlValue == (ushort)SpecialMonitoringFunction.OVGR)
                {
                    this.OnErrorWhileSave(ExternalMonitoringWindow.OVGRActiveMesage, icon: MessageBoxImage.Exclamation);
                    return;
                }
            }

            // Reached when the configuration is unchanged or the special function value matches
            // neither module.
            base.ProgressSaveView();
        }

        #endregion

        #region Helpers
        public bool IsRadiationSensorVisible()
        {
            // Enum.ToObject accepts values with no named member; such values fall to the default
            // branch and return false. For example, BothSensors returns true here and in
            // IsTemperatureSensorVisible, while TemperatureSensor returns false here.
            switch ((ExternalMonitoringConfiguration)Enum.ToObject(typeof(ExternalMonitoringConfiguration), (int)this.SelectedExternalSensorConfig.ControlValue))
            {
                case ExternalMonitoringConfiguration.RadiationSensorAndTemperatureSensor:
                case ExternalMonitoringConfiguration.BothSensors:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsTemperatureSensorVisible()
        {
            // RadiationSensorAndTemperatureSensor and NoSensor both return false here.
            switch ((ExternalMonitoringConfiguration)Enum.ToObject(typeof(ExternalMonitoringConfiguration), (int)this.SelectedExternalSensorConfig.ControlValue))
            {
                case ExternalMonitoringConfiguration.TemperatureSensor:
                case ExternalMonitoringConfiguration.BothSensors:
                    return true;
                default:
                    return false;
            }
        }

        private void InitActiveExternalSensorsList()
        {
            // The RadiationSensorAndTemperatureSensor entry gets the sensor one text and
            // TemperatureSensor the sensor two text, matching the Titles the constructor gives
            // RadiationSensor and TemperatureSensor.
            this.ActiveExternalSensorsList = new Dictionary<int, string>
            {
                { (int)ExternalMonitoringConfiguration.NoSensor, ExternalMonitoringWindow.NoExternalMonitoring },
                { (int)ExternalMonitoringConfiguration.RadiationSensorAndTemperatureSensor, ExternalMonitoringWindow.SensorOneExternalMonitoring },
                { (int)ExternalMonitoringConfiguration.TemperatureSensor, ExternalMonitoringWindow.SensorTwoExternalMonitoring },
                { (int)ExternalMonitoringConfiguration.BothSensors, ExternalMonitoringWindow.BothSensorsExternalMonitoring }
            };
        }
        #endregion
    }
}
