/*
 * Code-behind for the actual-voltage tab; the constructor just loads the XAML layout.
 */
using System.Windows.Controls;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    
    public partial class ActualVoltageTabControl : ViewControlBase
    {
        public ActualVoltageTabControl()
        {
            InitializeComponent();
        }
    }
}
