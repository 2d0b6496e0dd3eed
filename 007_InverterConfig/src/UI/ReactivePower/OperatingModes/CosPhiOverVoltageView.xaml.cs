/*
 * Code-behind for the cos phi over voltage view; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Interaction logic for CosPhiOverVoltageView.xaml
    /// </summary>
    public partial class CosPhiOverVoltageView : UserControl
    {
        public CosPhiOverVoltageView()
        {
            InitializeComponent();
        }
    }
}
