/*
 * Shows an inverter's sensor readings: ReadFillSpecific asks ParameterAdapterFactory for six
 * scaled adapters in the saved unit system, stores each in a change-notifying property and appends
 * it to ControlsList. RefreshSystemOfUnits later retargets the five temperature adapters in place
 * but builds a new radiation adapter and puts it in the old one's ControlsList slot.
 * InitializeColumnWidth measures the largest value of two groups of adapters to size two columns.
 * Both later methods dereference the adapters, so ReadFillSpecific must have run first.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Business;
using Business.Constants;
using Business.Managers;
using Business.ParameterAdapters;
using Cureos.Measures.Quantities;
using InverterConfig.Properties;
using InverterConfig.Resources;

namespace InverterConfig.UI.ActualData
{
    public class SensorsViewModel : ActualDataViewModelBase
    {
        #region Constants

        /// <summary>
        /// Raw reading that the radiation and panel temperature adapters are given as their
        /// NullValue, with AllowVisibleNullValue switched off.
        /// </summary>
        private const double NoSensorAttachedValue = -3276.6;

        private const string NoValue = "-";

        #endregion

        #region Non-public fields

        /// <summary>
        /// Minimum width for the heat sink, radiation and panel temperature column, set by
        /// InitializeColumnWidth1 from measured text width plus 17.
        /// </summary>
        private int columnMinWidth;

        /// <summary>
        /// Minimum width for the column of the two interior temperatures, set by
        /// InitializeColumnWidth2.
        /// </summary>
        private int interiorColumnMinWidth;

        /// <summary>
        /// Unlike the temperature adapters, this one is replaced rather than retargeted when the
        /// unit system changes.
        /// </summary>
        private ScaledParameterAdapter<HeatFluxDensity> radiation;

        private ScaledParameterAdapter<Temperature> heatSink1;

        private ScaledParameterAdapter<Temperature> heatSink2;

        private ScaledParameterAdapter<Temperature> interior1;

        private ScaledParameterAdapter<Temperature> interior2;

        private ScaledParameterAdapter<Temperature> panelTemperature;

        #endregion

        #region Constructors and destructors

        /////// <summary>
        /////// Initializes a new instance of the SensorsViewModel class.
        /////// </summary>
        public SensorsViewModel(Connection connection) : base(connection)
        {
            this.Name = Resources.MainWindow.ActualInverterValuesEnumSensors;
        }

        #endregion

        #region Public Properties

        public int ColumnMinWidth
        {
            get
            {
                return this.columnMinWidth;
            }

            // Raises PropertyChanged on every assignment, even when the width is unchanged.
            set
            {
                this.columnMinWidth = value;
                this.RaisePropertyChanged("ColumnMinWidth");
            }
        }

        public int InteriorColumnMinWidth
        {
            get
            {
                return this.interiorColumnMinWidth;
            }

            set
            {
                this.interiorColumnMinWidth = value;
                this.RaisePropertyChanged("InteriorColumnMinWidth");
            }
        }

        public ScaledParameterAdapter<HeatFluxDensity> Radiation
        {
            get
            {
                return this.radiation;
            }

            // The setter raises PropertyChanged, so bindings follow the new adapter after
            // RefreshSystemOfUnits swaps it.
            set
            {
                this.radiation = value;
                this.RaisePropertyChanged("Radiation");
            }
        }

        public ScaledParameterAdapter<Temperature> HeatSink1
        {
            get
            {
                return this.heatSink1;
            }

            set
            {
                this.heatSink1 = value;
                this.RaisePropertyChanged("HeatSink1");
            }
        }

        public ScaledParameterAdapter<Temperature> HeatSink2
        {
            get
            {
                return this.heatSink2;
            }

            set
            {
                this.heatSink2 = value;
                this.RaisePropertyChanged("HeatSink2");
            }
        }

        public ScaledParameterAdapter<Temperature> Interior1
        {
            get
            {
                return this.interior1;
            }

            set
            {
                this.interior1 = value;
                this.RaisePropertyChanged("Interior1");
            }
        }

        public ScaledParameterAdapter<Temperature> Interior2
        {
            get
            {
                return this.interior2;
            }

            set
            {
                this.interior2 = value;
                this.RaisePropertyChanged("Interior2");
            }
        }

        public ScaledParameterAdapter<Temperature> PanelTemperature
        {
            get
            {
                return this.panelTemperature;
            }

            set
            {
                this.panelTemperature = value;
                this.RaisePropertyChanged("PanelTemperature");
            }
        }

        #endregion

        #region Methods

        public override void RefreshSystemOfUnits()
        {
            // One temperature unit is read from the selected system and shared by all five
            // temperature adapters.
            var temperature = MeasurementUnitsManager.UnitSystems[Settings.Default.SystemOfUnits].TemperatureUnit;
            this.HeatSink1.ScalingUnit = temperature;
            this.HeatSink2.ScalingUnit = temperature;
            this.Interior1.ScalingUnit = temperature;
            this.Interior2.ScalingUnit = temperature;
            this.PanelTemperature.ScalingUnit = temperature;
            // The radiation number format follows the unit, so the adapter is made anew for it.
            var previousRadiation = this.Radiation;
            this.Radiation = ParameterAdapterFactory.GetRadiationParameterAdapter(1191, 0, Settings.Default.SystemOfUnits);
            this.Radiation.NullValue = NoSensorAttachedValue;
            this.Radiation.AllowVisibleNullValue = false;
            // Writes the new adapter at the old one's index so the control order stays the same;
            // this needs the previous adapter to still be in ControlsList, because IndexOf gives
            // -1 otherwise.
            this.ControlsList[this.ControlsList.IndexOf(previousRadiation)] = this.Radiation;
        }

        public override void UpdateLanguageSettings()
        {
            base.UpdateLanguageSettings();

            this.Name = Resources.MainWindow.ActualInverterValuesEnumSensors;
        }

        /// <summary>
        /// Adapters are appended in this order: HeatSink1, HeatSink2, Interior1, Interior2,
        /// Radiation, PanelTemperature. HeatSink2 takes second argument 3 while the interiors take
        /// 1 and 2, so list order differs from that argument's order.
        /// </summary>
        protected override void ReadFillSpecific()
        {
            this.HeatSink1 = ParameterAdapterFactory.GetTemperatureParameterAdapter(92, 0, Settings.Default.SystemOfUnits);
            this.ControlsList.Add(this.HeatSink1);

            this.HeatSink2 = ParameterAdapterFactory.GetTemperatureParameterAdapter(92, 3, Settings.Default.SystemOfUnits);
            this.ControlsList.Add(this.HeatSink2);

            this.Interior1 = ParameterAdapterFactory.GetTemperatureParameterAdapter(92, 1, Settings.Default.SystemOfUnits);
            this.ControlsList.Add(this.Interior1);

            this.Interior2 = ParameterAdapterFactory.GetTemperatureParameterAdapter(92, 2, Settings.Default.SystemOfUnits);
            this.ControlsList.Add(this.Interior2);

            // The same three radiation setup steps are repeated in RefreshSystemOfUnits, so a
            // change here must be made there too.
            this.Radiation = ParameterAdapterFactory.GetRadiationParameterAdapter(1191, 0, Settings.Default.SystemOfUnits);
            this.Radiation.NullValue = NoSensorAttachedValue;
            this.Radiation.AllowVisibleNullValue = false;
            this.ControlsList.Add(this.Radiation);

            this.PanelTemperature = ParameterAdapterFactory.GetTemperatureParameterAdapter(1193, 0, Settings.Default.SystemOfUnits);
            this.PanelTemperature.NullValue = NoSensorAttachedValue;
            this.PanelTemperature.AllowVisibleNullValue = false;
            this.ControlsList.Add(this.PanelTemperature);
        }

        protected override void InitializeColumnWidth()
        {
            // The two groups are sized independently; neither method depends on the other's
            // result.
            this.InitializeColumnWidth1();
            this.InitializeColumnWidth2();
        }

        private void InitializeColumnWidth1()
        {
            var texts = new[]
                {
                    this.HeatSink1.ScaledValue, this.HeatSink2.ScaledValue, this.Radiation.ScaledValue,
                    this.PanelTemperature.ScaledValue
                };
            // Max picks the numerically largest value, not the longest text. For example, 45.2,
            // 38.0, 812.0 and 30.1 give "812.0", and 1250.37 gives "1,250.4" under an en-US
            // culture because N1 adds group separators.
            var maxColumnWidth = texts.Max().ToString("N1");

            // Measured in the current culture with the default typeface at size 11, which should
            // match how the values are drawn so the column fits them.
            var ft = new FormattedText(
                maxColumnWidth, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
            double width = ft.Width;
            // Convert.ToInt32 rounds the measured width to the nearest integer, with halves going
            // to the even number, before 17 units of padding are added. A width of 31.6 becomes 32
            // + 17 = 49.
            this.ColumnMinWidth = System.Convert.ToInt32(width) + 17;
        }

        private void InitializeColumnWidth2()
        {
            // Only the two interior readings feed this width, so large heat sink or radiation
            // values do not widen the interior column.
            var texts = new[]
            {
                this.Interior1.ScaledValue, this.Interior2.ScaledValue
            };
            var maxColumnWidth = texts.Max().ToString("N1");

            var ft = new FormattedText(
                maxColumnWidth, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                GlobalConfig.DefaultTypeFace, 11, Brushes.Black);
            double width = ft.Width;
            // Same rounding and padding as ColumnMinWidth; a measured 24.5 rounds to 24, giving
            // 41.
            this.InteriorColumnMinWidth = System.Convert.ToInt32(width) + 17;
        }


        #endregion

    }
}
