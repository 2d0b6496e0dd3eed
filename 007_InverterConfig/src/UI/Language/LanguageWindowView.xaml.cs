using InverterConfig.Helpers;

using InverterConfig.ViewModel;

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
