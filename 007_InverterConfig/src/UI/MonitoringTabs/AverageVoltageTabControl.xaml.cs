/*
 * Code-behind for the average-voltage tab; construction only loads the XAML layout.
 */
using System.Windows.Controls;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{

    public partial class AverageVoltageTabControl : ViewControlBase
    {
        public AverageVoltageTabControl()
        {
            InitializeComponent();
        }
    }
}
