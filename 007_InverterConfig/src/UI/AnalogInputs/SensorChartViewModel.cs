/*
 * Configures one chart sensor. ReadFill creates the minimum and maximum adapters on parameters
 * 1192 and 1194 at ChartSensorIndex, using the factory that matches MeasurementUnit. DrawChart
 * reads their scaled values and plots a straight line from (0, min) to (10, max) as eleven points.
 * MeasurementUnit and ChartSensorIndex must be set before ReadFill runs. With any unit other than
 * the two known strings, the adapters stay null and nothing is added or drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using Business;
using Business.ParameterAdapters;
using Business.Passwords;
using Cureos.Measures.Quantities;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Charts;
using System.Windows.Threading;
using InverterConfig.Resources;

namespace InverterConfig.UI.AnalogInputs
{
    /// <summary>
    /// Class used to configure one of the chart sensors (temperature and radiation) available with the inverter
    /// </summary>
    public class SensorChartViewModel : SavingViewModel
    {
        /// <summary>
        /// Index sent with parameters 1192 and 1194; it is 0 for temperature and 1 for radiation.
        /// </summary>
        public byte ChartSensorIndex { get; set; }

        private  SavingParameterAdapter minValue;
        /// <summary>
        /// Exposes CultureLanguage's IETF tag as an XmlLanguage so bound views format numbers for
        /// that culture.
        /// </summary>
        public XmlLanguage Language
        {
            get { return System.Windows.Markup.XmlLanguage.GetLanguage(CultureLanguage.IetfLanguageTag); }
        }

        public SavingParameterAdapter MinValue
        {
            get
            {
                return this.minValue;
            }
            set
            {
                this.minValue = value;
                this.RaisePropertyChanged("MinValue");
            }
        }

        private  SavingParameterAdapter maxValue;
        public SavingParameterAdapter MaxValue
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                this.maxValue = value;
                this.RaisePropertyChanged("MaxValue");
            }
        }

        private string measurementUnit;
        public string MeasurementUnit
        {
            get
            {
                return this.measurementUnit;
            }
            set
            {
                this.measurementUnit = value;
                this.RaisePropertyChanged("MeasurementUnit");
            }
        }

        private ObservableCollection<SeriesPoint> chartPoints;
        public ObservableCollection<SeriesPoint> ChartPoints
        {
            get
            {
                return chartPoints;
            }
            set
            {
                chartPoints = value;
                this.RaisePropertyChanged("ChartPoints");
            }
        }

        private SeriesPoint hoveredPoint;
        public SeriesPoint HoveredPoint
        {
            get { return hoveredPoint; }
            set
            {
                hoveredPoint = value;
                this.RaisePropertyChanged("HoveredPoint");
            }
        }

        public SensorChartViewModel(Connection connection, PasswordService passwordService) : base(connection, passwordService)
        {

        }

        /// <summary>
        /// The casts assume MinValue and MaxValue are scaled adapters of the matching quantity.
        /// ReadFill guarantees this for the same unit.
        /// </summary>
        public void DrawChart()
        {
            double minValue = 0.0;
            double maxValue = 0.0;

            switch (this.MeasurementUnit)
            {
                case "°C":
                    minValue = (this.MinValue as ScaledParameterAdapter<Temperature>).ScaledValue;
                    maxValue = (this.MaxValue as ScaledParameterAdapter<Temperature>).ScaledValue;
                    break;

                case "W/m²":
                    minValue = (this.MinValue as ScaledParameterAdapter<HeatFluxDensity>).ScaledValue;
                    maxValue = (this.MaxValue as ScaledParameterAdapter<HeatFluxDensity>).ScaledValue;
                    break;

                // An unknown unit leaves ChartPoints untouched.
                default:
                    return;
            }

            // The x range is fixed at 0 to 10; only the y endpoints come from the adapters.
            SeriesPoint startPoint = new SeriesPoint(0.0, minValue);
            SeriesPoint endPoint = new SeriesPoint(10.0, maxValue);

            var intermediaryPoints = GetIntermediaryPoints(startPoint, endPoint);

            // Replacing the collection raises ChartPoints, so the chart does not keep points from
            // an earlier drawing.
            this.ChartPoints = new ObservableCollection<SeriesPoint>();

            foreach (SeriesPoint point in intermediaryPoints)
            {
                // Each point is added synchronously on the UI thread, because the collection is
                // bound to the chart.
                Application.Current.Dispatcher.Invoke(
                                    new Action(
                                        () =>
                                        {
                                            this.ChartPoints.Add(point);
                                        }));
            }
        }


        /// <summary>
        /// Linear interpolation at each whole-number argument. With min 20 and max 70, the point at
        /// argument 3 is 3/10 × 50 + 20 = 35. The range 0 to 10 yields eleven points.
        /// </summary>
        private static List<SeriesPoint> GetIntermediaryPoints(SeriesPoint startPoint, SeriesPoint endPoint)
        {
            var points = new List<SeriesPoint>();

            // Relies on the argument text of the endpoints parsing as an integer.
            var argStart = int.Parse(startPoint.Argument);
            var valueStart = startPoint.Value;

            var argEnd = int.Parse(endPoint.Argument);
            var valueEnd = endPoint.Value;

            points.Add(startPoint);

            // When the end argument is at most one above the start, the loop adds nothing and only
            // the two endpoints remain.
            for (var argCurrent = argStart + 1; argCurrent < argEnd; argCurrent++)
            {
                double valueCurrent = (((double)(argCurrent - argStart) / (double)(argEnd - argStart)) * (valueEnd - valueStart) + valueStart);
                points.Add(new SeriesPoint(argCurrent, valueCurrent));
            }

            points.Add(endPoint);

            return points;
        }
        /// <summary>
        /// Builds the list of reading and info parameters that will be used in this viewmodel
        /// </summary>
        protected override void ReadFill()
        {
            // Both units use the same parameter ids and index. Only the factory differs, and each
            // takes the unit system from the application settings.
            switch (this.MeasurementUnit)
            {
                case "°C":
                    this.MinValue = ParameterAdapterFactory.GetTemperatureParameterAdapter(
                                            1192,
                                            this.ChartSensorIndex, Properties.Settings.Default.SystemOfUnits);

                    this.MaxValue = ParameterAdapterFactory.GetTemperatureParameterAdapter(
                                            1194, 
                                            this.ChartSensorIndex, Properties.Settings.Default.SystemOfUnits);
                    break;

                case "W/m²":
                    this.MinValue = ParameterAdapterFactory.GetRadiationSensorParameterAdapter(
                                            1192,
                                            this.ChartSensorIndex, Properties.Settings.Default.SystemOfUnits);

                    this.MaxValue = ParameterAdapterFactory.GetRadiationSensorParameterAdapter(
                                                 1194,
                                                 this.ChartSensorIndex, Properties.Settings.Default.SystemOfUnits);
                    break;

                default:
                    return;
            }
            // Minimum then maximum are added to ControlsList; this line is reached only for a
            // known unit.
            this.ControlsList.AddRange(new List<SavingParameterAdapter>() { this.MinValue, this.MaxValue });
        }
    }
}
