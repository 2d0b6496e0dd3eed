/*
 * Code-behind for the y-points array view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower
{
    /// <summary>
    /// Interaction logic for YPointsArrayView.xaml
    /// </summary>
    public partial class YPointsArrayView : UserControl
    {
        #region Constructors

        public YPointsArrayView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
