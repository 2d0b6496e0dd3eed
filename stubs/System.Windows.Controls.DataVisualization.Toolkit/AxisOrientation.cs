// Stand-in for the outside library System.Windows.Controls.DataVisualization.Toolkit.
namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// Which way an axis runs.
    /// </summary>
    public enum AxisOrientation
    {
        /// <summary>
        /// Horizontal.
        /// </summary>
        X,

        /// <summary>
        /// Vertical.
        /// </summary>
        Y
    }
}
