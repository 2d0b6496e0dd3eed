using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.MonitoringTabs
{
    /// <summary>
    /// Interaction logic for PowerReductionBasedOnOverVoltageView.xaml
    /// </summary>
    public partial class PowerReductionBasedOnOverVoltageView : ViewControlBase
    {
        /// <summary>
        /// The view has no code of its own and takes its bindings from the DataContext.
        /// </summary>
        public PowerReductionBasedOnOverVoltageView()
        {
            InitializeComponent();
        }
    }
}
