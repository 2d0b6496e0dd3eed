// Stand-in for the outside library DevExpress.Xpf.Charts.
using System.Globalization;

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// One point of a chart series: an argument (as text) and a value.
    /// </summary>
    public class SeriesPoint
    {
        /// <summary>
        /// Creates an empty point.
        /// </summary>
        public SeriesPoint()
        {
        }

        /// <summary>
        /// Creates a point with a numeric argument.
        /// </summary>
        /// <param name="argument">The argument; kept as its text.</param>
        /// <param name="value">The value.</param>
        public SeriesPoint(double argument, double value)
        {
            Argument = argument.ToString(CultureInfo.InvariantCulture);
            Value = value;
        }

        /// <summary>
        /// Gets or sets the argument.
        /// </summary>
        public string Argument { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value { get; set; }
    }
}
