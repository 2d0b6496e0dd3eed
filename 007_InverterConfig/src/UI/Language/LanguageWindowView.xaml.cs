/*
 * Code-behind for the language selection view; it only loads the XAML.
 */
using InverterConfig.Helpers;


namespace InverterConfig.UI.Language
{
    public partial class LanguageWindowView : ViewControlBase
    {
        public LanguageWindowView()
        {
            InitializeComponent();
        }
    }
}
