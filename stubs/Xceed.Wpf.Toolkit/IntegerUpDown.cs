// Stand-in for the outside library Xceed.Wpf.Toolkit.
namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up-down for an int.
    /// </summary>
    public class IntegerUpDown : CommonNumericUpDown<int>
    {
        /// <summary>
        /// Creates the up-down.
        /// </summary>
        public IntegerUpDown() : base(int.TryParse)
        {
        }
    }
}
