// Stand-in for the outside library Xceed.Wpf.Toolkit.
namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up-down for a double.
    /// </summary>
    public class DoubleUpDown : CommonNumericUpDown<double>
    {
        /// <summary>
        /// Creates the up-down.
        /// </summary>
        public DoubleUpDown() : base(double.TryParse)
        {
        }
    }
}
