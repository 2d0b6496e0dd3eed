// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Chart area; this stand-in draws no series.
    /// </summary>
    public class Chart : Control
    {
    }
}
