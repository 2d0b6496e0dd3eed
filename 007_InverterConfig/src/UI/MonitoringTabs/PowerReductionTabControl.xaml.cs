using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.MonitoringTabs
{
    /// <summary>
    /// Interaction logic for PowerReductionTabControl.xaml
    /// </summary>
    public partial class PowerReductionTabControl : ViewControlBase
    {
        /// <summary>
        /// Shows the tab's over-frequency and over-voltage items, each through its own view, and
        /// saves them together.
        /// </summary>
        public PowerReductionTabControl()
        {
            InitializeComponent();
        }
    }
}
