// Stand-in for the outside library DevExpress.Xpf.Charts.
namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// What lies under a point of a <see cref="ChartControl"/>.
    /// </summary>
    public class ChartHitInfo
    {
        /// <summary>
        /// Creates the hit information.
        /// </summary>
        /// <param name="seriesPoint">The series point hit, or null.</param>
        public ChartHitInfo(SeriesPoint seriesPoint)
        {
            SeriesPoint = seriesPoint;
        }

        /// <summary>
        /// Gets the series point hit, or null.
        /// </summary>
        public SeriesPoint SeriesPoint { get; private set; }
    }
}
