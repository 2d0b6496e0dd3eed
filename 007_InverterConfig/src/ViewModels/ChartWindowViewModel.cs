/*
 * Builds the data and axis scaling for a chart of a characteristic curve made of eleven points.
 * The constructor stores the points and the operating mode and computes everything at once in
 * ReadParameters. ReadParameters turns each point into a pair of rated power and a plotted cosine
 * phi value. The axis limits, the X-axis title and the series are then exposed as properties for
 * binding, while the language and the vertical interval follow the current thread culture.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;


using Business;
using InverterConfig.Helpers;

namespace InverterConfig.ViewModels
{
    using System.Windows.Media;
    using System.Windows.Markup;

    using Business.Entities;
    using Business.Enums;

    public class ChartWindowViewModel : ReadingViewModel
    {
        #region constructors
        public ChartWindowViewModel(IList<CharacteristicPoint> values, OperatingMode operatingMode)
        {
            verticalInterval = 0.85;
            this.values = values;
            this.operatingMode = operatingMode;
            ReadParameters();
        }
        #endregion

        #region parameters
        public XmlLanguage Language
        {
            get
            {
                // The culture is read on each get, so the chart language follows whatever culture
                // the calling thread has at that moment.
                return XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.IetfLanguageTag);
            }
        }

        public string VerticalInterval
        {
            get
            {
                // Formatted with the current culture, so 0.85 becomes "0,85" under a culture that
                // uses a decimal comma.
                return this.verticalInterval.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
        }

        public double XAxisInterval { get; private set; }
        public double XAxisMaximum { get; private set; }
        public double XAxisMinimum { get; private set; }

        public double YAxisInterval { get; private set; }
        public double YAxisMaximum { get; private set; }
        public double YAxisMinimum { get; private set; }

        public string XAxisTitle { get; private set; }

        public DoubleCollection DashArray
        {
            get
            {
                // A new collection is built on every read: 4 units drawn, then a gap of 2 units.
                var dashArray = new DoubleCollection();
                dashArray.Add(4);
                dashArray.Add(2);
                return dashArray;
            }
        }
        #endregion

        #region fields
        double verticalInterval;
        IList<CharacteristicPoint> values;
        OperatingMode operatingMode;
        #endregion

        #region properties
        KeyValuePair<double, double>[] chartSeries;

        public KeyValuePair<double, double>[] ChartSeries
        {
            get { return chartSeries; }
            set
            {
                chartSeries = value;
                RaisePropertyChanged("ChartSeries");
            }
        }
        #endregion

        #region methods
        public void ReadParameters()
        {
            // Without points nothing is computed, so ChartSeries stays null and every axis value
            // stays 0.
            if (values == null)
            {
                return;
            }

            var cosPhi = new List<double>();
            // Indexes 0 to 10 are read, so values must hold at least 11 points or this throws.
            for (var i = 0; i <= 10; i++)
            {
                // A point with Shift 0 is mirrored above 1 and any other point is plotted as is: a
                // cosine phi of 0.95 gives 1.05 with Shift 0 and 0.95 otherwise.
                cosPhi.Add(values[i].Shift == 0 ? 1 + (1 - values[i].CosinePhi) : 1 - (1 - values[i].CosinePhi));
            }

            // Writes the field directly, so no ChartSeries change notification is raised here.
            chartSeries = new[]
                              {
                                  new KeyValuePair<double, double>(values[0].RatedPower, cosPhi[0]), new KeyValuePair<double, double>(values[1].RatedPower, cosPhi[1]), new 
                                      KeyValuePair<double, double>(values[2].RatedPower, cosPhi[2]), new KeyValuePair<double, double>(values[3].RatedPower, cosPhi[3]), new
                                      KeyValuePair<double, double>(values[4].RatedPower, cosPhi[4]), new KeyValuePair<double, double>(values[5].RatedPower, cosPhi[5]), new
                                      KeyValuePair<double, double>(values[6].RatedPower, cosPhi[6]), new KeyValuePair<double, double>(values[7].RatedPower, cosPhi[7]), new
                                      KeyValuePair<double, double>(values[8].RatedPower, cosPhi[8]), new KeyValuePair<double, double>(values[9].RatedPower, cosPhi[9]), new
                                      KeyValuePair<double, double>(values[10].RatedPower, cosPhi[10])
                              };

            // Scale X-axis
            XAxisMinimum = values[0].RatedPower;
            // The margin grows with the span: points from 0 to 100 give 0.0005 * 100 = 0.05, a
            // maximum of 1.05 * 100 = 105 and an interval of 100 / 10 = 10.
            var safetyMargin = 0.0005 * (values[10].RatedPower - values[0].RatedPower);
            XAxisMaximum = (1 + safetyMargin) * values[10].RatedPower;
            XAxisInterval = (values[10].RatedPower - values[0].RatedPower) / 10;

            // Scale Y-axis
            YAxisMinimum = 0.8;
            YAxisMaximum = 1.2;
            YAxisInterval = 0.5;

            // Scale depending on mode
            if (operatingMode == OperatingMode.Op704_FixedReactivePower)
            {
                XAxisTitle = Resources.ReactivePowerSettingsWindow.RatedPowerField;
            }
            else
            {
                XAxisTitle = Resources.ReactivePowerSettingsWindow.RatedVoltageField;
            }
        }
        #endregion
    }
}
