using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Interaction logic for QUnsavedView.xaml
    /// </summary>
    public partial class QUnsavedView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructor of QUnsavedView
        /// </summary>
        public QUnsavedView()
        {
            // InitializeComponent loads the XAML markup. Named elements are null before this call.
            InitializeComponent();
        }

        #endregion

    }
}
