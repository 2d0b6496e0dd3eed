/*
 * Code-behind for the linear-interpolation settings control; InitializeComponent loads its XAML
 * markup.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower
{
    public partial class LinearInterpolationSettingsView : UserControl
    {
        public LinearInterpolationSettingsView()
        {
            InitializeComponent();
        }
    }
}
