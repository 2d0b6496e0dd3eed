// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Chart area: draws the X axis along the bottom and the Y axis along the left, each with its ticks (at its
    /// Interval, else at quarters of its range), their values and its title, and each series as a line through
    /// its points, scaled between the axes' Minimum and Maximum (the points' range where unset). It draws again
    /// when its size, an axis or a series' items change. Its axes and series are its logical children, so they
    /// take the chart's DataContext and their bindings resolve.
    /// </summary>
    [ContentProperty("Series")]
    public class Chart : Control
    {
        private static readonly Thickness PlotMargin = new Thickness(70, 10, 20, 45);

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

        /// <summary>
        /// Has the chart holding the given axis or series draw itself again.
        /// </summary>
        /// <param name="child">An axis or a series.</param>
        internal static void RedrawChartOf(DependencyObject child)
        {
            Chart chart = LogicalTreeHelper.GetParent(child) as Chart;
            if (chart != null)
            {
                chart.InvalidateVisual();
            }
        }

        /// <summary>
        /// Draws the axes and the series in the chart's current size.
        /// </summary>
        /// <param name="drawingContext">Where to draw.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect plot = new Rect(PlotMargin.Left, PlotMargin.Top,
                Math.Max(0, ActualWidth - PlotMargin.Left - PlotMargin.Right),
                Math.Max(0, ActualHeight - PlotMargin.Top - PlotMargin.Bottom));
            List<Point> points = series.SelectMany(line => line.Points).ToList();
            LinearAxis xAxis = axes.FirstOrDefault(axis => axis.Orientation == AxisOrientation.X);
            LinearAxis yAxis = axes.FirstOrDefault(axis => axis.Orientation == AxisOrientation.Y);
            double xMinimum, xMaximum, yMinimum, yMaximum;
            RangeOf(xAxis, points.Select(point => point.X).ToList(), out xMinimum, out xMaximum);
            RangeOf(yAxis, points.Select(point => point.Y).ToList(), out yMinimum, out yMaximum);
            Func<Point, Point> toPlot = point => new Point(
                plot.Left + (point.X - xMinimum) / (xMaximum - xMinimum) * plot.Width,
                plot.Bottom - (point.Y - yMinimum) / (yMaximum - yMinimum) * plot.Height);

            Pen axisPen = new Pen(Foreground, 1);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            drawingContext.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            foreach (double value in TicksOf(xAxis, xMinimum, xMaximum))
            {
                Point tick = toPlot(new Point(value, yMinimum));
                FormattedText label = TextOf(value.ToString("G5", CultureInfo.CurrentCulture));
                drawingContext.DrawLine(axisPen, tick, new Point(tick.X, tick.Y + 4));
                drawingContext.DrawText(label, new Point(tick.X - label.Width / 2, tick.Y + 5));
            }

            foreach (double value in TicksOf(yAxis, yMinimum, yMaximum))
            {
                Point tick = toPlot(new Point(xMinimum, value));
                FormattedText label = TextOf(value.ToString("G5", CultureInfo.CurrentCulture));
                drawingContext.DrawLine(axisPen, tick, new Point(tick.X - 4, tick.Y));
                drawingContext.DrawText(label, new Point(tick.X - 5 - label.Width, tick.Y - label.Height / 2));
            }

            FormattedText xTitle = TextOf(xAxis == null ? null : xAxis.Title);
            drawingContext.DrawText(xTitle,
                new Point(plot.Left + (plot.Width - xTitle.Width) / 2, ActualHeight - xTitle.Height));
            FormattedText yTitle = TextOf(yAxis == null ? null : yAxis.Title);
            drawingContext.PushTransform(new RotateTransform(-90));
            drawingContext.DrawText(yTitle, new Point(-(plot.Top + (plot.Height + yTitle.Width) / 2), 0));
            drawingContext.Pop();

            Pen linePen = new Pen(Foreground, 2);
            drawingContext.PushClip(new RectangleGeometry(plot));
            foreach (LineSeries line in series)
            {
                Point[] linePoints = line.Points.Select(toPlot).ToArray();
                for (int i = 1; i < linePoints.Length; i++)
                {
                    drawingContext.DrawLine(linePen, linePoints[i - 1], linePoints[i]);
                }
            }

            drawingContext.Pop();
        }

        private static void RangeOf(LinearAxis axis, List<double> values, out double minimum, out double maximum)
        {
            minimum = axis != null && axis.Minimum.HasValue ? axis.Minimum.Value : values.DefaultIfEmpty(0).Min();
            maximum = axis != null && axis.Maximum.HasValue ? axis.Maximum.Value : values.DefaultIfEmpty(1).Max();
            if (maximum <= minimum)
            {
                maximum = minimum + 1;
            }
        }

        private static IEnumerable<double> TicksOf(LinearAxis axis, double minimum, double maximum)
        {
            double interval = axis != null && axis.Interval > 0 ? axis.Interval.Value : (maximum - minimum) / 4;
            for (int i = 0; minimum + i * interval <= maximum + interval / 1000; i++)
            {
                yield return minimum + i * interval;
            }
        }

        private FormattedText TextOf(object text)
        {
            return new FormattedText(Convert.ToString(text, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
                FlowDirection, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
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

            InvalidateVisual();
        }
    }
}
