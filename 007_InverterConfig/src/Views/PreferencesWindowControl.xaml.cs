/*
 * Code-behind for the preferences view; its constructor only builds the XAML-declared controls.
 */
#region
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class PreferencesWindowControl : ViewControlBase
    {
        public PreferencesWindowControl()
        {
            InitializeComponent();
        }
    }
}
