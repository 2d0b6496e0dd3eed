/*
 * Code-behind for the over-frequency power reduction view; the constructor only loads the
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.MonitoringTabs
{
    /// <summary>
    /// Interaction logic for PowerReductionBasedOnOverFrequencyView.xaml
    /// </summary>
    public partial class PowerReductionBasedOnOverFrequencyView : ViewControlBase
    {
        public PowerReductionBasedOnOverFrequencyView()
        {
            InitializeComponent();
        }
    }
}
