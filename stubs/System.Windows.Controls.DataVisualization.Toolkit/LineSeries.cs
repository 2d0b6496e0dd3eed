// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
using System.Collections;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A line through the points of <see cref="ItemsSource"/>; each item gives its position on the
    /// X axis through <see cref="IndependentValuePath"/> and on the Y axis through
    /// <see cref="DependentValuePath"/>.
    /// </summary>
    public class LineSeries : Control
    {
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LineSeries));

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
    }
}
