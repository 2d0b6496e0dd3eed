namespace InverterConfig.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;

    using Business;
    using Business.Enums;
    using Business.Managers;
    using Business.ParameterAdapters;
    using Business.ParameterLimiters;

    using Cureos.Measures;
    using Cureos.Measures.Quantities;

    using Helpers;
    using Log4NetWrapper;
    using Properties;
    using Resources;

    /// <summary>
    /// View Model for the control/input view.
    /// </summary>
    public class AnalogueInputSensorsViewModel : SavingViewModel
    {
        #region Vars
        /// <summary>
        /// Determines how much time passes until the chart minimum/maximum moves with 1.
        /// </summary>
        private const double minuteDifference = 0.01;

        /// <summary>
        /// The maximum value of the X axis.
        /// </summary>
        private const double MaxXAxis = 10000;

        /// <summary>
        /// Maximum limit.
        /// </summary>
        private int maximumLimit;

        /// <summary>
        /// Minimum limit.
        /// </summary>
        private int minimumLimit;

        /// <summary>
        /// Selected UI language.
        /// </summary>
        private CultureInfo cultureLanguage;

        /// <summary>
        /// Selected sensor.
        /// </summary>
        private int selectedSensor;

        /// <summary>
        /// Selected sensor name.
        /// </summary>
        private string selectedInputName;

        /// <summary>
        /// Offset parameter adapter
        /// </summary>
        private OffsetParameterAdapter offset;

        /// <summary>
        /// Radiation offset parameter adapter
        /// </summary>
        private OffsetParameterAdapter radiationOffset;

        /// <summary>
        /// Panel temperature offset parameter adapter
        /// </summary>
        private OffsetParameterAdapter panelTemperatureOffset;

        /// <summary>
        /// Numerator scaling adapter
        /// </summary>
        private IParameterAdapter numeratorScaling;

        /// <summary>
        /// Radiation sensor Numerator scaling adapter
        /// </summary>
        private IParameterAdapter radiationNumeratorScaling;

        /// <summary>
        /// Panel temperature sensor Numerator scaling adapter
        /// </summary>
        private IParameterAdapter panelTemperatureNumeratorScaling;

        /// <summary>
        /// Denominator scaling adapter
        /// </summary>
        private OffsetParameterAdapter denominatorScaling;

        /// <summary>
        /// Radiation sensor Denominator scaling adapter
        /// </summary>
        private OffsetParameterAdapter radiationDenominatorScaling;

        /// <summary>
        /// Panel temperature sensor Denominator scaling adapter
        /// </summary>
        private OffsetParameterAdapter panelTemperatureDenominatorScaling;

        /// <summary>
        /// The interval of the X axis on the graph.
        /// </summary>
        private double xAxisInterval;

        /// <summary>
        /// The maximum value of the X Axis on the graph.
        /// </summary>
        private double xAxisMaximum;

        /// <summary>
        /// The minimum value of the X Axis on the graph.
        /// </summary>
        private double xAxisMinimum;

        /// <summary>
        /// The date and power at that date.
        /// </summary>
        private ObservableCollection<KeyValuePair<double, double>> chartSeries;

        /// <summary>
        /// Represents the updating status of the chart, so it does not recalculate itself while updating parameters.
        /// </summary>
        private bool updatingChart = false;

        /// <summary>
        /// The maximum value of the Y Axis on the graph.
        /// </summary>
        private double yAxisMaximum = double.MaxValue;

        /// <summary>
        /// The minimum value of the Y Axis on the graph.
        /// </summary>
        private double yAxisMinimum = double.MinValue;
        #endregion

        #region Setup Functions
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalogueInputSensorsViewModel"/> class.
        /// </summary>
        /// <param name="connection">Connection to the hardware</param>
        public AnalogueInputSensorsViewModel(Connection connection)
            : base(connection)
        {
            // A specific culture is built from the current thread's culture name, so a neutral
            // culture is turned into a specific one.
            this.CultureLanguage = CultureInfo.CreateSpecificCulture(
                Thread.CurrentThread.CurrentCulture.Name);
        }

        /// <summary>
        /// Gets the Maximum limit of the real parameters.
        /// </summary>
        public int MaximumLimit
        {
            get
            {
                return this.maximumLimit;
            }

            private set
            {
                this.maximumLimit = value;
                this.RaisePropertyChanged("MaximumLimit");
            }
        }

        /// <summary>
        /// Gets the Minimum limit of the real parameters.
        /// </summary>
        public int MinimumLimit
        {
            get
            {
                return this.minimumLimit;
            }

            private set
            {
                this.minimumLimit = value;
                this.RaisePropertyChanged("MinimumLimit");
            }
        }

        /// <summary>
        /// Gets or sets the current selected language of the program.
        /// </summary>
        public CultureInfo CultureLanguage
        {
            get
            {
                return this.cultureLanguage;
            }

            set
            {
                this.cultureLanguage = value;
                this.RaisePropertyChanged("CultureLanguage");
            }
        }

        /// <summary>
        /// Gets the input sensors available.
        /// </summary>
        public IDictionary<int, string> InputSensors { get; private set; }

        /// <summary>
        /// Gets or sets the selected sensor.
        /// </summary>
        public int SelectedSensor
        {
            get
            {
                return this.selectedSensor;
            }

            set
            {
                this.selectedSensor = value;
                this.RaisePropertyChanged("SelectedSensor");
                this.UpdateSelectedSensorInfo();
            }
        }

        /// <summary>
        /// Gets or sets the name of the currently selected input parameter.
        /// </summary>
        public string SelectedInputName
        {
            get
            {
                return this.selectedInputName;
            }

            set
            {
                this.selectedInputName = value;
                this.RaisePropertyChanged("SelectedInputName");
            }
        }

        /// <summary>
        /// Gets or sets the Offset parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter Offset
        {
            get
            {
                return this.offset;
            }

            set
            {
                this.offset = value;
                this.RaisePropertyChanged("Offset");
                this.UpdateChart();
            }
        }

        /// <summary>
        /// Gets or sets the radiation sensor Offset parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter RadiationOffset
        {
            get
            {
                return this.radiationOffset;
            }

            set
            {
                this.radiationOffset = value;
                this.RaisePropertyChanged("RadiationOffset");
            }
        }

        /// <summary>
        /// Gets or sets the panel temperature sensor Offset parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter PanelTemperatureOffset
        {
            get
            {
                return this.panelTemperatureOffset;
            }

            set
            {
                this.panelTemperatureOffset = value;
                this.RaisePropertyChanged("PanelTemperatureOffset");
            }
        }

        /// <summary>
        /// Gets or sets the Numerator scaling parameter used to define the input parameter.
        /// </summary>
        public IParameterAdapter NumeratorScaling
        {
            get
            {
                return this.numeratorScaling;
            }

            set
            {
                this.numeratorScaling = value;
                this.RaisePropertyChanged("NumeratorScaling");
                this.UpdateChart();
            }
        }

        /// <summary>
        /// Gets or sets the radiation sensor Numerator scaling parameter used to define the input parameter.
        /// </summary>
        public IParameterAdapter RadiationNumeratorScaling
        {
            get
            {
                return this.radiationNumeratorScaling;
            }

            set
            {
                this.radiationNumeratorScaling = value;
                this.RaisePropertyChanged("RadiationNumeratorScaling");
            }
        }

        /// <summary>
        /// Gets or sets the panel temperature sensor Numerator scaling parameter used to define the input parameter.
        /// </summary>
        public IParameterAdapter PanelTemperatureNumeratorScaling
        {
            get
            {
                return this.panelTemperatureNumeratorScaling;
            }

            set
            {
                this.panelTemperatureNumeratorScaling = value;
                this.RaisePropertyChanged("PanelTemperatureNumeratorScaling");
            }
        }

        /// <summary>
        /// Gets or sets the Denominator scaling parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter DenominatorScaling
        {
            get
            {
                return this.denominatorScaling;
            }

            set
            {
                this.denominatorScaling = value;
                this.RaisePropertyChanged("DenominatorScaling");
                this.UpdateChart();
            }
        }

        /// <summary>
        /// Gets or sets the radiation sensor Denominator scaling parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter RadiationDenominatorScaling
        {
            get
            {
                return this.radiationDenominatorScaling;
            }

            set
            {
                this.radiationDenominatorScaling = value;
                this.RaisePropertyChanged("RadiationDenominatorScaling");
            }
        }

        /// <summary>
        /// Gets or sets the panel temperature sensor Denominator scaling parameter used to define the input parameter.
        /// </summary>
        public OffsetParameterAdapter PanelTemperatureDenominatorScaling
        {
            get
            {
                return this.panelTemperatureDenominatorScaling;
            }

            set
            {
                this.panelTemperatureDenominatorScaling = value;
                this.RaisePropertyChanged("PanelTemperatureDenominatorScaling");
            }
        }

        /// <summary>
        /// Gets the interval of the X axis on the chart.
        /// </summary>
        public double XAxisInterval
        {
            get
            {
                return this.xAxisInterval;
            }

            private set
            {
                this.xAxisInterval = value;
                this.RaisePropertyChanged("XAxisInterval");
            }
        }

        /// <summary>
        /// Gets the maximum value of the Y Axis on the chart.
        /// </summary>
        public double YAxisMaximum
        {
            get
            {
                return this.yAxisMaximum;
            }

            private set
            {
                this.yAxisMaximum = value;
                this.RaisePropertyChanged("YAxisMaximum");
            }
        }

        /// <summary>
        /// Gets the maximum value of the X Axis on the chart.
        /// </summary>
        public double XAxisMaximum
        {
            get
            {
                return this.xAxisMaximum;
            }

            private set
            {
                this.xAxisMaximum = value;
                this.RaisePropertyChanged("XAxisMaximum");
            }
        }

        /// <summary>
        /// Gets the minimum value of the Y Axis on the chart.
        /// </summary>
        public double YAxisMinimum
        {
            get
            {
                return this.yAxisMinimum;
            }

            private set
            {
                this.yAxisMinimum = value;
                this.RaisePropertyChanged("YAxisMinimum");
            }
        }

        /// <summary>
        /// Gets the minimum value of the X Axis on the chart.
        /// </summary>
        public double XAxisMinimum
        {
            get
            {
                return this.xAxisMinimum;
            }

            private set
            {
                this.xAxisMinimum = value;
                this.RaisePropertyChanged("XAxisMinimum");
            }
        }

        /// <summary>
        /// Gets or sets the chart series.
        /// </summary>
        public ObservableCollection<KeyValuePair<double, double>> ChartSeries
        {
            get
            {
                return this.chartSeries;
            }

            set
            {
                this.chartSeries = value;
                this.RaisePropertyChanged("ChartSeries");
            }
        }

        /// <summary>
        /// Reads parameters for the connected hardware.
        /// </summary>
        public void ReadParameters()
        {
            // Read values from the base class.
            base.ReadParameters();

            // The sensor list is loaded before the selection is set, because setting
            // SelectedSensor swaps the adapters and redraws the chart.
            this.InputSensors = LanguageManager.GetAnalogueSensorNamePairs();

            // Selects solar radiation sensor by default.
            this.SelectedSensor = 0;
        }
        #endregion

        /// <summary>
        /// The remaining parameters to be read after the read function has been called.
        /// </summary>
        protected override void ReadFill()
        {
            // The base implementation reads most of the parameters
            base.ReadFill();

            // Analogue input parameters
            #region Radiation
            this.RadiationOffset = new OffsetParameterAdapter(1190, 0);
            // Each adapter notifies the chart. ChartValuesChanged only reacts to the active
            // sensor's values, because UpdateChart reads Offset, NumeratorScaling and
            // DenominatorScaling.
            this.RadiationOffset.PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.RadiationOffset);

            // Parameter 1190 holds radiation offset, numerator and denominator at indexes 0, 1 and
            // 2. The numerator is unit-scaled, while offset and denominator are not.
            this.RadiationNumeratorScaling = this.GetRadiationParameterAdapter(1190, 1);
            ((INotifyPropertyChanged)this.RadiationNumeratorScaling).PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.RadiationNumeratorScaling);

            this.RadiationDenominatorScaling = new OffsetParameterAdapter(1190, 2);
            this.RadiationDenominatorScaling.PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.RadiationDenominatorScaling);
            #endregion
            #region Panel Temperature
            // Parameter 1192 uses the same index layout for panel temperature.
            this.PanelTemperatureOffset = new OffsetParameterAdapter(1192, 0);
            this.PanelTemperatureOffset.PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.PanelTemperatureOffset);

            this.PanelTemperatureNumeratorScaling = this.GetTemperatureParameterAdapter(1192, 1);
            ((INotifyPropertyChanged)this.PanelTemperatureNumeratorScaling).PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.PanelTemperatureNumeratorScaling);
            
            this.PanelTemperatureDenominatorScaling = new OffsetParameterAdapter(1192, 2);
            this.PanelTemperatureDenominatorScaling.PropertyChanged += this.ChartValuesChanged;
            this.ControlsList.Add(this.PanelTemperatureDenominatorScaling);
            #endregion
        }

        #region Chart Functions

        /// <summary>
        /// Monitors the value changes of the parameters affecting the chart.
        /// </summary>
        /// <param name="sender">Source of the PropertyChanged event</param>
        /// <param name="e">Value of the PropertyChanged event</param>
        private void ChartValuesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only value changes redraw the chart. Other property notifications from the adapters
            // are ignored.
            if (e.PropertyName == "ControlValue" || e.PropertyName == "ScalingValue")
            {
                this.UpdateChart();
            }
        }

        /// <summary>
        /// Updates the chart.
        /// </summary>
        private void UpdateChart()
        {
            // The chart is skipped while adapters are being swapped, before a denominator is
            // loaded, and when the denominator is 0, which would divide by zero in the gradient.
            if (!this.updatingChart && this.DenominatorScaling != null && this.DenominatorScaling.ControlValue != 0)
            {
                // The X Axis does not need to be recalculated.
                this.XAxisInterval = 1000;
                this.XAxisMinimum = 0;
                // This matches MaxXAxis, so the line spans the full axis with ten 1000-wide
                // intervals.
                this.XAxisMaximum = 1000 * 10;

                // The Y Axis must be recalculated.
                double minimum = this.Offset.ControlValue;

                if (this.SelectedSensor == (int)AnalogueInputEnum.PanelTemperature)
                {
                    // The temperature offset is stored in hundredths, so 2500 becomes 25.
                    minimum = minimum / 100;
                }

                // If both control values are integer types, this is integer division: 3 / 2 gives
                // 1, not 1.5.
                double gradient = this.NumeratorScaling.ControlValue / this.DenominatorScaling.ControlValue;
                
                // Maximum Y axis equals the gradient multiplied by MaxXAxis and plus the minimum.
                double yAxisMinimum = minimum;
                // Example: gradient 0.1 and minimum 5 give a maximum of 0.1 × 10000 + 5 = 1005.
                double yAxisMaximum = gradient * MaxXAxis + minimum;

                // SI to US conversion
                if (Settings.Default.SystemOfUnits == SystemOfUnits.US)
                {
                    if (this.SelectedSensor == (int)AnalogueInputEnum.PanelTemperature)
                    {
                        // Offset and gradient are computed in SI units, so only the two line
                        // endpoints are converted to the US unit.
                        yAxisMinimum = new Measure<Temperature>(yAxisMinimum, Temperature.Celsius).GetAmount(Temperature.Fahrenheit);
                        yAxisMaximum = new Measure<Temperature>(yAxisMaximum, Temperature.Celsius).GetAmount(Temperature.Fahrenheit);
                    }

                    if (this.SelectedSensor == (int)AnalogueInputEnum.Radiation)
                    {
                        yAxisMinimum = new Measure<HeatFluxDensity>(yAxisMinimum, HeatFluxDensity.WattPerSquareMeter).GetAmount(MeasurementUnitsManager.WattPerSquareFoot);
                        yAxisMaximum = new Measure<HeatFluxDensity>(yAxisMaximum, HeatFluxDensity.WattPerSquareMeter).GetAmount(MeasurementUnitsManager.WattPerSquareFoot);
                    }
                }

                if (this.ChartSeries != null)
                {
                    // The old collection is cleared before it is replaced, so any view still
                    // holding it drops its points.
                    this.ChartSeries.Clear();
                }

                // Two points are enough, because the calibration is a straight line from x = 0 to
                // x = MaxXAxis.
                this.ChartSeries = new ObservableCollection<KeyValuePair<double, double>>() 
                {
                    new KeyValuePair<double, double>(0, yAxisMinimum),
                    new KeyValuePair<double, double>(MaxXAxis, yAxisMaximum)
                };

                this.CalculateYAxis(yAxisMaximum, yAxisMinimum, gradient);
            }
        }

        /// <summary>
        /// Calculates the Y-axis on the graph.
        /// </summary>
        /// <param name="yMaximum">The maximum value of the Y-Axis</param>
        /// <param name="yMinimum">The minimum value of the Y-Axis</param>
        /// <param name="gradient">The gradient of the graph</param>
        private void CalculateYAxis(double yMaximum, double yMinimum, double gradient)
        {
            // Calculates where the chart minimum/maximum are located.
            this.YAxisMaximum = double.MaxValue;
            // The axis limits are widened to the full range first, so the final assignment never
            // sets a minimum above the maximum the axis still holds.
            this.YAxisMinimum = double.MinValue;

            double maximum = yMaximum;
            double minimum = yMinimum;

            // A flat line gets a ±5 band. Example: 20 gives an axis from 15 to 25.
            if (yMinimum == yMaximum && gradient == 0)
            {
                maximum += 5;
                minimum -= 5;
            }
            else
            {
                // For shallow slopes, the margin is (1 − |g|) times the average magnitude of the
                // endpoints. The sign follows the gradient, and a negative one is swapped back
                // below.
                if (gradient <= 1 && gradient >= -1)
                {
                    // if no steep linear, create margin for chart
                    maximum = yMaximum + ((1 - Math.Abs(gradient)) * ((Math.Abs(yMaximum) + Math.Abs(yMinimum)) / 2) * (gradient > 0 ? 1 : -1));
                    minimum = yMinimum - ((1 - Math.Abs(gradient)) * ((Math.Abs(yMaximum) + Math.Abs(yMinimum)) / 2) * (gradient > 0 ? 1 : -1));
                }
            
                // A zero gradient with unequal endpoints is not reached through UpdateChart. When
                // it does happen, the axis runs from 0 to twice the raw offset, which is the raw
                // control value without the /100 or unit conversion.
                if (gradient == 0)
                {
                    maximum = 2 * this.Offset.ControlValue;
                    minimum = 0;
                }
            }

            // A negative gradient or margin can turn the range upside down, so the bounds are put
            // back in order.
            if (maximum < minimum)
            {
                double swap = maximum;
                maximum = minimum;
                minimum = swap;
            }

            this.YAxisMaximum = maximum;
            this.YAxisMinimum = minimum;
        }
        #endregion

        #region Sensor Information
        /// <summary>
        /// Updates the sensor values for the solar radiation sensor.
        /// </summary>
        private void UpdateSensorRadiationInfo()
        {
            this.SelectedInputName = AnalogueInputWindow.AnalogueRadiationLabel;
            this.LoadRadiationParameters();
            // The limits must be set after the adapters are loaded, because they are computed from
            // the numerator's units.
            this.UpdateNumeratorRadiationScallingLimits();
        }

        /// <summary>
        /// Updates the sensor values for the panel temperature sensor.
        /// </summary>
        private void UpdateSensorPanelTemperatureInfo()
        {
            this.SelectedInputName = AnalogueInputWindow.AnaloguePanelTemperatureLabel;
            this.LoadTemperatureParameters();
            this.UpdateNumeratorTemperatureScallingLimits();
        }

        /// <summary>
        /// Updates the sensor values for the currently selected sensor.
        /// </summary>
        private void UpdateSelectedSensorInfo()
        {
            // Any value other than Radiation is treated as panel temperature.
            if (this.selectedSensor == (int)AnalogueInputEnum.Radiation)
            {
                this.UpdateSensorRadiationInfo();
            }
            else
            {
                this.UpdateSensorPanelTemperatureInfo();
            }

            // The swap ran with updatingChart set, so the chart is drawn once here with the new
            // set.
            this.UpdateChart();
        }

        /// <summary>
        /// Load parameters for the solar radiation sensor into the current adapters.
        /// </summary>
        private void LoadRadiationParameters()
        {
            // The flag stops the Offset and Numerator setters from redrawing with a mix of old and
            // new adapters.
            this.updatingChart = true;
            this.Offset = this.RadiationOffset;
            this.NumeratorScaling = this.RadiationNumeratorScaling;
            this.DenominatorScaling = this.RadiationDenominatorScaling;
            this.updatingChart = false;
        }

        /// <summary>
        /// Load parameters for the panel temperature sensor into the current adapters.
        /// </summary>
        private void LoadTemperatureParameters()
        {
            this.updatingChart = true;
            this.Offset = this.PanelTemperatureOffset;
            this.NumeratorScaling = this.PanelTemperatureNumeratorScaling;
            this.DenominatorScaling = this.PanelTemperatureDenominatorScaling;
            this.updatingChart = false;
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Wrapper for creating the numerator scaling parameter adapter
        /// for panel temperature sensor values in the active system of units.
        /// </summary>
        /// <param name="id">Parameter id</param>
        /// <param name="index">Parameter index</param>
        /// <returns>The actual scaled parameter adapter.</returns>
        private ScaledParameterAdapter<Temperature> GetTemperatureParameterAdapter(
            ushort id,
            ushort index)
        {
            IUnit<Temperature> measurementUnit =
                MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].TemperatureUnit;

            // Celsius is shown with no decimals and other units with one.
            string format = measurementUnit == Temperature.Celsius ? "N0" : "N1";

            // The device side is always Celsius, and only the display unit follows the unit
            // system.
            var outgoingUnit = Temperature.Celsius;

            var response =
                new ScaledParameterAdapter<Temperature>(id, index, measurementUnit, outgoingUnit, format);

            response.ReadDelegate = response.SimpleReadDelegate;

            return response;
        }

        /// <summary>
        /// Wrapper for creating the numerator scaling parameter adapter
        /// for solar radiation values in the active system of units.
        /// </summary>
        /// <param name="id">Parameter id</param>
        /// <param name="index">Parameter index</param>
        /// <returns>The actual scaled parameter adapter.</returns>
        private IParameterAdapter GetRadiationParameterAdapter(
            ushort id,
            ushort index)
        {
            SystemOfUnits activeSystem = Settings.Default.SystemOfUnits;

            string format = String.Empty;

            IUnit<HeatFluxDensity> outgoingUnitSI = MeasurementUnitsManager.WattPerSquareMeter;

            IUnit<HeatFluxDensity> outgoingUnit = MeasurementUnitsManager.UnitSystems[activeSystem].RadiationUnit;

            // W/m² shows whole numbers. The per-square-foot unit is about a tenth as large, so it
            // gets four decimals.
            format = (outgoingUnit == outgoingUnitSI) ? "N0" : "N4";

            var response = new ScaledParameterAdapter<HeatFluxDensity>
                    (id, index, outgoingUnit, outgoingUnitSI, format);

            response.ReadDelegate = response.SimpleReadDelegate;
            return response;
        }
        #endregion

        #region Limits
        /// <summary>
        /// Updates the limits of the Numerator Scalling for solar radiation.
        /// </summary>
        private void UpdateNumeratorRadiationScallingLimits()
        {
            // This needs the adapter built by GetRadiationParameterAdapter. Any other type makes
            // numerator null and the next line throws.
            var numerator = this.RadiationNumeratorScaling as ScaledParameterAdapter<HeatFluxDensity>;

            // The device's int range, in SI units, is converted to the display unit. The result is
            // then floored and clamped so it still fits in an int.
            var numericalMinimum = new Measure<HeatFluxDensity>(Convert.ToDouble(int.MinValue), numerator.MetricScalingUnit);
            double minimum = numericalMinimum[numerator.ScalingUnit].Amount;
            double floorMinValue = Math.Floor(minimum);
            this.MinimumLimit = minimum < int.MinValue ? int.MinValue : Convert.ToInt32(floorMinValue);

            var numericalMaximum = new Measure<HeatFluxDensity>(Convert.ToDouble(int.MaxValue), numerator.MetricScalingUnit);
            double maximum = numericalMaximum[numerator.ScalingUnit].Amount;
            double floorMaxValue = Math.Floor(maximum);
            this.MaximumLimit = maximum > int.MaxValue ? int.MaxValue : Convert.ToInt32(floorMaxValue);
        }

        /// <summary>
        /// Updates the limits of the Numerator Scalling for panel temperature.
        /// </summary>
        private void UpdateNumeratorTemperatureScallingLimits()
        {
            var numerator = this.PanelTemperatureNumeratorScaling as ScaledParameterAdapter<Temperature>;

            // In Fahrenheit, both int ends go beyond the int range after conversion, so the clamps
            // give int.MinValue and int.MaxValue.
            var numericalMinimum = new Measure<Temperature>(Convert.ToDouble(int.MinValue), numerator.MetricScalingUnit);
            double minimum = numericalMinimum[numerator.ScalingUnit].Amount;
            this.MinimumLimit = minimum < int.MinValue ? int.MinValue : Convert.ToInt32(Math.Floor(minimum));

            var numericalMaximum = new Measure<Temperature>(Convert.ToDouble(int.MaxValue), numerator.MetricScalingUnit);
            double maximum = numericalMaximum[numerator.ScalingUnit].Amount;
            this.MaximumLimit = maximum > int.MaxValue ? int.MaxValue : Convert.ToInt32(Math.Floor(maximum));
        }
        #endregion
    }
}
