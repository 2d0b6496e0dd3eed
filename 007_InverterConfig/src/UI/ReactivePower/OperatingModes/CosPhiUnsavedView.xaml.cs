/*
 * Code-behind for the unsaved cos phi view; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower.OperatingModes
{
    /// <summary>
    /// Interaction logic for CosPhiUnsavedView.xaml
    /// </summary>
    public partial class CosPhiUnsavedView : UserControl
    {
        public CosPhiUnsavedView()
        {
            InitializeComponent();
        }
    }
}
