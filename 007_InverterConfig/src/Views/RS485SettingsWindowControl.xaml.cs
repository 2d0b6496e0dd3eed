/*
 * Code-behind for the RS485 settings view; its constructor only builds its XAML-declared controls.
 */
#region
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class RS485SettingsWindowControl : ViewControlBase
    {
        public RS485SettingsWindowControl()
        {
            InitializeComponent();
        }
    }
}
