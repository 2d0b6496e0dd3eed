using System.Windows.Controls;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Interaction logic for ScanSubnetView.xaml
    /// </summary>
    public partial class ScanSubnetView : UserControl
    {
        /// <summary>
        /// Interaction logic for ScanSubnetView.xaml
        /// </summary>
        public ScanSubnetView()
        {
            // Loads the XAML-defined controls; bindings come from the DataContext set by the
            // parent.
            this.InitializeComponent();
        }
    }
}
