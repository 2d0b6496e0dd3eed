/*
 * Code-behind for the Ethernet configuration window; its constructor only loads the XAML-defined
 * components.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.EthernetConfig
{
    public partial class EthernetConfigurationWindowView : ViewControlBase
    {
        public EthernetConfigurationWindowView()
        {
            this.InitializeComponent();
        }
    }
}
