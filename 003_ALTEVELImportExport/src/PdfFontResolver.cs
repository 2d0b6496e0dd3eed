using PdfSharp.Fonts;
using PdfSharp.WPFonts;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// Gives PDFsharp the Segoe WP font that ships with it for every font family, so PDF export needs
    /// no fonts installed on the machine.
    /// </summary>
    internal class PdfFontResolver : IFontResolver
    {
        private const string FaceName = "SegoeWP";

        /// <summary>
        /// Resolves every family and style to Segoe WP.
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(FaceName);
        }

        /// <summary>
        /// Gets the bytes of Segoe WP.
        /// </summary>
        public byte[] GetFont(string faceName)
        {
            return FontDataHelper.SegoeWP;
        }
    }
}
