using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Interaction logic for QOffsetView.xaml
    /// </summary>
    public partial class QOffsetView : UserControl
    {
        /// <summary>
        /// Code-behind only; bindings come from QOffsetViewModel.
        /// </summary>
        public QOffsetView()
        {
            InitializeComponent();
        }
    }
}
