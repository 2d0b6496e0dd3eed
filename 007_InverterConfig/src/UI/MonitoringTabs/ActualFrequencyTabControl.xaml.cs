/*
 * Code-behind for the actual-frequency tab; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;
using InverterConfig.Resources; 

namespace InverterConfig.UI.MonitoringTabs
{
    
    public partial class ActualFrequencyTabControl : ViewControlBase
    {
        public ActualFrequencyTabControl()
        {
            InitializeComponent();
        }
     }
}
