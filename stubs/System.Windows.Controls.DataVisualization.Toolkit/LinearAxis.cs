// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A numeric axis of a <see cref="Chart"/>: its direction, title, range and tick interval. Its chart draws it
    /// again when one of them changes.
    /// </summary>
    public class LinearAxis : Control
    {
        /// <summary>
        /// Identifies the <see cref="Orientation"/> property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(AxisOrientation), typeof(LinearAxis),
                new PropertyMetadata(Redraw));

        /// <summary>
        /// Identifies the <see cref="Title"/> property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(LinearAxis),
                new PropertyMetadata(Redraw));

        /// <summary>
        /// Identifies the <see cref="Minimum"/> property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double?), typeof(LinearAxis),
                new PropertyMetadata(Redraw));

        /// <summary>
        /// Identifies the <see cref="Maximum"/> property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double?), typeof(LinearAxis),
                new PropertyMetadata(Redraw));

        /// <summary>
        /// Identifies the <see cref="Interval"/> property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(double?), typeof(LinearAxis),
                new PropertyMetadata(Redraw));

        /// <summary>
        /// Gets or sets which way the axis runs.
        /// </summary>
        public AxisOrientation Orientation
        {
            get { return (AxisOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title shown beside the axis.
        /// </summary>
        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lowest value of the axis; null lets the chart choose.
        /// </summary>
        public double? Minimum
        {
            get { return (double?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highest value of the axis; null lets the chart choose.
        /// </summary>
        public double? Maximum
        {
            get { return (double?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between two ticks; null lets the chart choose.
        /// </summary>
        public double? Interval
        {
            get { return (double?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        private static void Redraw(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Chart.RedrawChartOf(d);
        }
    }
}
