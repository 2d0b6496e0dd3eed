// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Chart area; this stand-in draws no series. Its axes and series are its logical children, so
    /// they take the chart's DataContext and their bindings resolve.
    /// </summary>
    [ContentProperty("Series")]
    public class Chart : Control
    {
        private readonly ObservableCollection<LinearAxis> axes = new ObservableCollection<LinearAxis>();
        private readonly ObservableCollection<LineSeries> series = new ObservableCollection<LineSeries>();

        /// <summary>
        /// Creates an empty chart.
        /// </summary>
        public Chart()
        {
            axes.CollectionChanged += ChildrenChanged;
            series.CollectionChanged += ChildrenChanged;
        }

        /// <summary>
        /// Gets the axes of the chart.
        /// </summary>
        public Collection<LinearAxis> Axes
        {
            get { return axes; }
        }

        /// <summary>
        /// Gets the series the chart shows.
        /// </summary>
        public Collection<LineSeries> Series
        {
            get { return series; }
        }

        /// <summary>
        /// Gets the axes and the series.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return axes.Cast<object>().Concat(series).GetEnumerator(); }
        }

        private void ChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (object child in e.OldItems ?? new object[0])
            {
                RemoveLogicalChild(child);
            }

            foreach (object child in e.NewItems ?? new object[0])
            {
                AddLogicalChild(child);
            }
        }
    }
}
