/*
 * Code-behind for the y-points split view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower
{
    /// <summary>
    /// Interaction logic for YPointsSplitView.xaml
    /// </summary>
    public partial class YPointsSplitView : UserControl
    {
        #region Constructors

        public YPointsSplitView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
