using System.Windows;
using MultiMelriTro.ViewModels;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// Asks for the address range and port to scan.
    /// </summary>
    public partial class InverterScanWindow : Window
    {
        /// <summary>
        /// Initializes a new instance with the scan view model (which the opener may replace).
        /// </summary>
        public InverterScanWindow(InverterScanViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            ScanWindowHelper.InitializeOnLoad(this);
        }
    }
}
