// Stand-in for the outside library DevExpress.Xpf.Charts.
using System;

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// Arguments of <see cref="ChartControl.QueryChartCursor"/>.
    /// </summary>
    public class QueryChartCursorEventArgs : EventArgs
    {
    }
}
