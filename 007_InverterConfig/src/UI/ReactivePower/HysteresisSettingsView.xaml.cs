/*
 * Code-behind for the hysteresis settings control; InitializeComponent loads its XAML markup.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower
{
    public partial class HysteresisSettingsView : UserControl
    {
        public HysteresisSettingsView()
        {
            InitializeComponent();
        }
    }
}
