/*
 * Turns a list of graph points into a chart series plus axis limits, intervals, titles and a
 * window title for a chart window. The constructor hands its arguments to ReadParameters, which
 * copies the points into key-value pairs. It takes the x-range from the first and last points and
 * builds a y-range symmetric around zero from the largest absolute value. Language follows the
 * current thread culture, so number formatting on the chart matches it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using InverterConfig.Helpers;

namespace InverterConfig.UI.Chart
{
    public class ChartWindowViewModel : InverterConfigViewModelBase
    {
        private KeyValuePair<double, double>[] chartSeries;

        public ChartWindowViewModel(ChartWindowViewModelArguments arguments)
        {
            ReadParameters(arguments);
        }

        public XmlLanguage Language
        {
            // Built anew on every read from the thread's current culture tag.
            get { return XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.IetfLanguageTag); }
        }

        public double XAxisInterval { get; private set; }

        public double XAxisMaximum { get; private set; }

        public double XAxisMinimum { get; private set; }

        public double YAxisInterval { get; private set; }

        public double YAxisMaximum { get; protected set; }

        public double YAxisMinimum { get; protected set; }
        public string XAxisTitle { get; protected set; }
        public string YAxisTitle { get; protected set; }
        public bool ShowLeadingAndLaggingLabels { get; set; }

        public DoubleCollection DashArray
        {
            // A dash pattern of 4 on and 2 off, created as a new collection on each read.
            get { return new DoubleCollection {4, 2}; }
        }

        public KeyValuePair<double, double>[] ChartSeries
        {
            get { return chartSeries; }
            set
            {
                chartSeries = value;
                // Only ChartSeries announces changes; the axis and title setters do not, so values
                // changed by a later ReadParameters call are not notified.
                RaisePropertyChanged("ChartSeries");
            }
        }

        public string WindowTitle { get; set; }

        public void ReadParameters(ChartWindowViewModelArguments ca)
        {
            var points = ca.Points;    
            var xAxisTitle = ca.XAxisTitle;    
            var yAxisTitle = ca.YAxisTitle;
            // With no points, the method returns before any axis or title is set, leaving zeros
            // and nulls.
            if (points == null)
            {
                return;
            }
            var pointsTemp = new List<KeyValuePair<double, double>>();
            foreach (var point in points)
            {
                pointsTemp.Add(new KeyValuePair<double, double>(point.Argument, point.Value));
            }
            ChartSeries = pointsTemp.ToArray();

            // The range comes from the first and last point, not from the minimum and maximum, so
            // it fits the data only when points are sorted by Argument; an empty list makes First
            // throw.
            var xMin = points.First().Argument;
            var xMax = points.Last().Argument;
            XAxisMinimum = xMin;
            var fraction = 0.05*(xMax - xMin);       // to avoid pointer to hit the chart-border
            // Example: xMin 0, xMax 100 gives a margin of 5 and XAxisMaximum 105.
            XAxisMaximum = xMax + fraction;
            // The x-range is divided into ten steps: xMin 0 and xMax 100 give an interval of 10.
            XAxisInterval = (xMax - xMin)/10;
            var yMax = points.Max(p => p.Value);
            var yMin = points.Min(p => p.Value);
            // Example: yMax 0.9 and yMin -0.95 give maxAbs 0.95, so the axis runs from -5.95 to
            // 5.95.
            var maxAbs = System.Math.Max(System.Math.Abs(yMax), System.Math.Abs(yMin));
            YAxisMinimum = -maxAbs - 5;
            YAxisMaximum =  maxAbs + 5;
            XAxisTitle = xAxisTitle;
            YAxisTitle = yAxisTitle;

            ShowLeadingAndLaggingLabels = ca.ShowLeadingAndLaggingLabels;
            WindowTitle = ca.WindowTitle;
        }
    }

    /// <summary>
    /// Input bundle read once by ReadParameters; Points must be non-null for any axis value to be
    /// derived.
    /// </summary>
    public class ChartWindowViewModelArguments
    {
        public List<GraphPoint> Points { get; set; }

        public string XAxisTitle { get; set; }

        public string YAxisTitle { get; set; }

        public bool ShowLeadingAndLaggingLabels { get; set; }
        public string WindowTitle { get; set; }
    }
}
