/*
 * Code-behind for the cos φ over P view; InitializeComponent loads its XAML markup.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    public partial class CosPhiOverPActiveView : UserControl
    {
        public CosPhiOverPActiveView()
        {
            InitializeComponent();
        }
    }
}
