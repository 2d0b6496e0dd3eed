// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A line through the points of <see cref="ItemsSource"/>; each item gives its position on the
    /// X axis through <see cref="IndependentValuePath"/> and on the Y axis through
    /// <see cref="DependentValuePath"/>. Its chart draws it again when the items change.
    /// </summary>
    public class LineSeries : Control
    {
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LineSeries),
                new PropertyMetadata(ItemsSourceChanged));

        /// <summary>
        /// Gets or sets the points of the line.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of an item's X value.
        /// </summary>
        public string IndependentValuePath { get; set; }

        /// <summary>
        /// Gets or sets the path of an item's Y value.
        /// </summary>
        public string DependentValuePath { get; set; }

        /// <summary>
        /// Gets the items as points: X read from the property named by IndependentValuePath, Y from the one
        /// named by DependentValuePath.
        /// </summary>
        internal IEnumerable<Point> Points
        {
            get
            {
                foreach (object item in ItemsSource ?? new object[0])
                {
                    yield return new Point(ValueOf(item, IndependentValuePath), ValueOf(item, DependentValuePath));
                }
            }
        }

        private static double ValueOf(object item, string propertyName)
        {
            object value = item.GetType().GetProperty(propertyName).GetValue(item, null);
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LineSeries series = (LineSeries)d;
            INotifyCollectionChanged oldItems = e.OldValue as INotifyCollectionChanged;
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= series.ItemsChanged;
            }

            INotifyCollectionChanged newItems = e.NewValue as INotifyCollectionChanged;
            if (newItems != null)
            {
                newItems.CollectionChanged += series.ItemsChanged;
            }

            Chart.RedrawChartOf(series);
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Chart.RedrawChartOf(this);
        }
    }
}
