/*
 * Code-behind for the Q over grid voltage view; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Interaction logic for QOverGridVoltageView.xaml
    /// </summary>
    public partial class QOverGridVoltageView : UserControl
    {
        public QOverGridVoltageView()
        {
            InitializeComponent();
        }

    }
}
