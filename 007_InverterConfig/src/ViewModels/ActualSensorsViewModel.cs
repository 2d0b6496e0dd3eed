/*
 * Shows sensor readings: two heat sink and two interior temperatures from parameter 92, a
 * radiation value from parameter 1191 and a panel temperature from parameter 1193. The adapters
 * are created in ReadFill by factory methods that take the scaling unit from the unit system
 * chosen in settings. readFillExecuted makes ReadFill and ReadInitialize act only until the first
 * ReadFill completes. ReadLoad sizes a general column and an interior column once, after the base
 * load. RefreshSystemOfUnits re-scales the temperature adapters and swaps in a rebuilt radiation
 * adapter, both on the object and in ControlsList.
 */
using InverterConfig.Properties;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Business;
using Business.Constants;
using Business.ParameterAdapters;
using Business.Managers;
using Cureos.Measures.Quantities;
using System;
using System.Globalization;
using Business.Interfaces;
using System.Collections.Generic;
using Business.Entities;

namespace InverterConfig.ViewModels
{
    public class ActualSensorsViewModel : ReadingViewModel
    {
        /// <summary>
        /// Set at the end of the first ReadFill that completes. From then on ReadInitialize and
        /// ReadFill return at once, so the adapters are created and registered only once.
        /// </summary>
        private bool readFillExecuted;

        /// <summary>
        /// Used as NullValue for the radiation and panel temperature adapters. Both are set in
        /// ReadFill, and radiation is set again in RefreshSystemOfUnits.
        /// </summary>
        private const double NoSensorAttachedValue = -3276.6;

        private const string NoValue = "-";

        private int columnMinWidth;

        private int interiorColumnMinWidth;

        private CultureInfo cultureLanguage;

        /// <summary>
        /// The adapter fields stay null until ReadFill runs. RefreshSystemOfUnits and the width
        /// measurements dereference them, so ReadFill must have run first.
        /// </summary>
        private ScaledParameterAdapter<HeatFluxDensity> radiation;

        private ScaledParameterAdapter<Temperature> heatSink1;

        private ScaledParameterAdapter<Temperature> heatSink2;

        private ScaledParameterAdapter<Temperature> interior1;

        private ScaledParameterAdapter<Temperature> interior2;

        private ScaledParameterAdapter<Temperature> panelTemperature;
        /// <summary>
        /// True only while the constructor runs, so ReadLoad measures columns only after
        /// construction has finished.
        /// </summary>
        private bool firstUpdate = true;
        public ActualSensorsViewModel(Connection connection)
            : base(connection)
        {
            MinWidthIsSet = false;
            CultureLanguage = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            firstUpdate = false;
        }

        public int ColumnMinWidth
        {
            get
            {
                return columnMinWidth;
            }
            set
            {
                columnMinWidth = value;

                RaisePropertyChanged("ColumnMinWidth");
            }
        }

        public int InteriorColumnMinWidth
        {
            get
            {
                return interiorColumnMinWidth;
            }
            set
            {
                interiorColumnMinWidth = value;

                RaisePropertyChanged("InteriorColumnMinWidth");
            }
        }
        public CultureInfo CultureLanguage
        {
            get
            {
                return cultureLanguage;
            }
            set
            {
                // A repeated culture is ignored. The first assignment always passes because the
                // field starts out null.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                UpdateLanguageSettings();
            }
        }

        /// <summary>
        /// Has a setter because RefreshSystemOfUnits replaces the radiation adapter with a new
        /// instance. The notification lets bindings switch to that instance.
        /// </summary>
        public ScaledParameterAdapter<HeatFluxDensity> Radiation
        {
            get
            {
                return radiation;
            }

            set
            {
                radiation = value;
                RaisePropertyChanged("Radiation");
            }
        }

        public bool MinWidthIsSet { get; set; }

        public ScaledParameterAdapter<Temperature> HeatSink1
        {
            get
            {
                return heatSink1;
            }

            set
            {
                heatSink1 = value;
                RaisePropertyChanged("HeatSink1");
            }
        }

        public ScaledParameterAdapter<Temperature> HeatSink2
        {
            get
            {
                return heatSink2;
            }

            set
            {
                heatSink2 = value;
                RaisePropertyChanged("HeatSink2");
            }
        }

        public ScaledParameterAdapter<Temperature> Interior1
        {
            get
            {
                return interior1;
            }

            set
            {
                interior1 = value;
                RaisePropertyChanged("Interior1");
            }
        }

        public ScaledParameterAdapter<Temperature> Interior2
        {
            get
            {
                return interior2;
            }

            set
            {
                interior2 = value;
                RaisePropertyChanged("Interior2");
            }
        }

        public ScaledParameterAdapter<Temperature> PanelTemperature
        {
            get
            {
                return panelTemperature;
            }

            set
            {
                panelTemperature = value;
                RaisePropertyChanged("PanelTemperature");
            }
        }

        public override void RefreshSystemOfUnits()
        {
            // The temperature adapters keep their objects and only switch ScalingUnit to the unit
            // system chosen in settings.
            var temperatureUnit = MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].TemperatureUnit;
            HeatSink1.ScalingUnit = temperatureUnit;
            HeatSink2.ScalingUnit = temperatureUnit;
            Interior1.ScalingUnit = temperatureUnit;
            Interior2.ScalingUnit = temperatureUnit;
            PanelTemperature.ScalingUnit = temperatureUnit;

            // The radiation number format depends on the unit, so the adapter is rebuilt for the new unit.
            var previousRadiation = Radiation;
            // The new adapter is a fresh object, so the null-value settings made in ReadFill are
            // applied to it again here.
            Radiation = (ScaledParameterAdapter<HeatFluxDensity>)GetRadiationParameterAdapter(1191, 0);
            Radiation.NullValue = NoSensorAttachedValue;
            Radiation.AllowVisibleNullValue = false;
            // The old instance is removed and the new one added, so the list keeps one radiation
            // entry, now at the end.
            ControlsList.Remove(previousRadiation);
            ControlsList.Add(Radiation);
        }

        protected override void ReadInitialize()
        {
            // Once the first ReadFill has completed, later calls skip the base initialization
            // entirely.
            if (readFillExecuted) return;

            base.ReadInitialize();
        }

        protected override void ReadFill()
        {
            if (readFillExecuted)
            {
                return;
            }

            ef.Info("ReadParameters ActualSensorsViewModel entered");

            // heatsinks
            HeatSink1 = GetTemperatureParameterAdapter(92, 0);

            // HeatSink1 uses index 0 and HeatSink2 index 3 of parameter 92; the interior sensors
            // below take indexes 1 and 2.
            ControlsList.Add(HeatSink1);

            HeatSink2 = GetTemperatureParameterAdapter(92, 3);
            ControlsList.Add(HeatSink2);

            // Mounting plane
            Interior1 = GetTemperatureParameterAdapter(92, 1);
            ControlsList.Add(Interior1);

            // Mounting plane
            Interior2 = GetTemperatureParameterAdapter(92, 2);
            ControlsList.Add(Interior2);

            // Created through the factory so its number format follows the current radiation unit.
            // The factory returns IParameterAdapter, hence the cast.
            Radiation = (ScaledParameterAdapter<HeatFluxDensity>)GetRadiationParameterAdapter(1191, 0);
            
            // Sensor will return null value if no sunradiation sensor is attached. 
            Radiation.NullValue = NoSensorAttachedValue;
            Radiation.AllowVisibleNullValue = false;

            ControlsList.Add(Radiation);

            // Sensor will return null value if no temperature panel sensor is attached. 
            PanelTemperature = GetTemperatureParameterAdapter(1193, 0);

            PanelTemperature.NullValue = NoSensorAttachedValue;
            PanelTemperature.AllowVisibleNullValue = false;

            ControlsList.Add(PanelTemperature);

            // Set only after every adapter has been added. An exception before this line leaves it
            // false, so the next ReadFill runs again.
            readFillExecuted = true;

            ef.Info("ReadParameters ActualSensorsViewModel exited");
        }

        protected override void ReadLoad()
        {
            base.ReadLoad();
            
            // Measures after base.ReadLoad has returned, once per instance unless MinWidthIsSet is
            // cleared from outside.
            if (!MinWidthIsSet && !firstUpdate)
            {
                InitializeColumnWidth();
                InitializeInteriorColumnWidth();
                MinWidthIsSet = true;
            }
        }

        private void InitializeColumnWidth()
        {
            ef.Info("InitializeColumnWidth ActualSensorsViewModel entered");

            // Heat sinks, radiation and panel temperature share one column and are compared in
            // their scaled units. For example, 850 W/m² of radiation outweighs heat sinks at 45.3
            // °C.
            var listOfSensors = new List<double>
            {
                HeatSink1.ScaledValue,
                HeatSink2.ScaledValue,
                Radiation.ScaledValue,
                PanelTemperature.ScaledValue
            };

            // With N1, a maximum of 850 becomes "850.0". The measured width is then rounded to the
            // nearest integer and padded by 17.
            var columnStringToMeasure = listOfSensors.Max().ToString("N1");

            var formattedText = new FormattedText(
                    columnStringToMeasure,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    GlobalConfig.DefaultTypeFace,
                    11,
                    Brushes.Black);

            var textWidth = formattedText.Width;
            ColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeColumnWidth ActualSensorsViewModel exited");
        }

        private void InitializeInteriorColumnWidth()
        {
            ef.Info("InitializeInteriorColumnWidth ActualSensorsViewModel entered");

            // The interior temperatures get their own column. For example, readings of 38.25 and
            // 41.7 are measured as "41.7".
            var listOfInteriorSensors = new List<double>
            {
                Interior1.ScaledValue,
                Interior2.ScaledValue
            };

            var columnStringToMeasure = listOfInteriorSensors.Max().ToString("N1");

            var formattedText = new FormattedText(
                    columnStringToMeasure,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    GlobalConfig.DefaultTypeFace,
                    11,
                    Brushes.Black);

            var textWidth = formattedText.Width;
            // A measured width of 19.5 rounds to 20 (ties go to even) and becomes 37.
            InteriorColumnMinWidth = Convert.ToInt32(textWidth) + 17;

            ef.Info("InitializeInteriorColumnWidth ActualSensorsViewModel exited");
        }
        /// <summary>
        /// Readings are converted from Celsius into the temperature unit of the unit system chosen
        /// in settings and formatted with one decimal.
        /// </summary>
        private ScaledParameterAdapter<Temperature> GetTemperatureParameterAdapter(ushort id, ushort index)
        {
            var defaultUnit = Temperature.Celsius;
            var scalingUnit = MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].TemperatureUnit;
            return new ScaledParameterAdapter<Temperature>(id, index, scalingUnit, defaultUnit, "N1");
        }

        private IParameterAdapter GetRadiationParameterAdapter(ushort id, ushort index)
        {
            var defaultUnit = MeasurementUnitsManager.WattPerSquareMeter;
            var scalingUnit = MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].RadiationUnit;
            // Radiation in W/m² is shown without decimals, and any other unit gets four. For
            // example, 850 W/m² shows as "850", while a converted value keeps four decimals.
            var numberFormat = scalingUnit == defaultUnit ? "N0" : "N4";

            var radiationParameterAdapter = new ScaledParameterAdapter<HeatFluxDensity>(id, index, scalingUnit, defaultUnit, numberFormat);
            // Assigned here so that ReadFill and RefreshSystemOfUnits both receive an adapter with
            // the same read delegate.
            radiationParameterAdapter.ReadDelegate = radiationParameterAdapter.DefaultReadDelegate;
            return radiationParameterAdapter;
        }
    }
}
