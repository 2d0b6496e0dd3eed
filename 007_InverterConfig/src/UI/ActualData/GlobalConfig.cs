using System.Windows;
using System.Windows.Media;

namespace InverterConfig.UI.ActualData
{
    /// <summary>
    /// Display settings shared by the actual data view models.
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>
        /// The typeface the actual values are shown in (the system's message font); used to measure
        /// column widths.
        /// </summary>
        public static readonly Typeface DefaultTypeFace = new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
    }
}
