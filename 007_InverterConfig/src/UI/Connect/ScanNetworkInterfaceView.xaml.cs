/*
 * Code-behind for the network-interface scan view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.Connect
{
    public partial class ScanNetworkInterfaceView : UserControl
    {
        public ScanNetworkInterfaceView()
        {
            InitializeComponent();
        }
    }
}
