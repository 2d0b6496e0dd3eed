using System.Windows.Controls;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Interaction logic for ScanRangeView.xaml
    /// </summary>
    public partial class ScanRangeView : UserControl 
    {
        /// <summary>
        /// Interaction logic for ScanRangeView.xaml
        /// </summary>
        public ScanRangeView()
        {
            // Loads the XAML-defined controls; bindings come from the DataContext set by the
            // parent.
            this.InitializeComponent();
        }
    }
}
