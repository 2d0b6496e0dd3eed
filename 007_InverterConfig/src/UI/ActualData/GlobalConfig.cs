using System.Windows;
using System.Windows.Media;

namespace InverterConfig.UI.ActualData
{
    /// <summary>
    /// What the actual data views ask of GlobalConfig beyond Business.Constants.GlobalConfig: a
    /// WPF typeface, which the netstandard Business part cannot hold. Being in this namespace, it is
    /// the GlobalConfig these views see.
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>
        /// The typeface WPF controls show text in by default; the views measure value widths with it.
        /// </summary>
        public static readonly Typeface DefaultTypeFace = new Typeface(SystemFonts.MessageFontFamily, SystemFonts.MessageFontStyle, SystemFonts.MessageFontWeight, FontStretches.Normal);
    }
}
