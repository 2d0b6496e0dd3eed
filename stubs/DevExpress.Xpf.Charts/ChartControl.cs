// Stand-in for the outside library DevExpress.Xpf.Charts.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// Chart surface. It draws nothing itself: a template that shows series points as elements whose DataContext
    /// is the <see cref="SeriesPoint"/> lets <see cref="CalcHitInfo"/> find them.
    /// </summary>
    public class ChartControl : Control
    {
        /// <summary>
        /// Raised whenever the chart is asked for the mouse cursor, i.e. as the mouse moves over it.
        /// </summary>
        public event EventHandler<QueryChartCursorEventArgs> QueryChartCursor;

        /// <summary>
        /// Tells what lies under a point of the chart.
        /// </summary>
        /// <param name="point">The point, relative to the chart.</param>
        /// <returns>The hit information; its SeriesPoint is null where no series point is hit.</returns>
        public ChartHitInfo CalcHitInfo(Point point)
        {
            var hit = InputHitTest(point) as FrameworkElement;
            return new ChartHitInfo(hit == null ? null : hit.DataContext as SeriesPoint);
        }

        /// <summary>
        /// Raises <see cref="QueryChartCursor"/>.
        /// </summary>
        protected override void OnQueryCursor(QueryCursorEventArgs e)
        {
            base.OnQueryCursor(e);
            QueryChartCursor?.Invoke(this, new QueryChartCursorEventArgs());
        }
    }
}
