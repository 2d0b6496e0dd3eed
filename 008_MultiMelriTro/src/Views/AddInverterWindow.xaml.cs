using System.Windows;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// Asks for the IP address or URL and the port of one inverter to add.
    /// </summary>
    public partial class AddInverterWindow : Window
    {
        /// <summary>
        /// Initializes a new instance; the opener sets the scan view model as DataContext.
        /// </summary>
        public AddInverterWindow()
        {
            InitializeComponent();
            ScanWindowHelper.InitializeOnLoad(this);
        }
    }
}
