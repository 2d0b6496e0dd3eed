/*
 * Code-behind for the IP settings view; its constructor only builds the XAML-declared controls.
 */
#region
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class IPSettingsWindowControl : ViewControlBase
    {
        public IPSettingsWindowControl()
        {
            // Loads and connects the elements defined in the paired XAML markup.
            InitializeComponent();
        }
    }
}
