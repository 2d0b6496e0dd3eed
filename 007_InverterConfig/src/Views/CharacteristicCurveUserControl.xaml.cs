/*
 * Code-behind for a WPF control whose content lives in the paired XAML; unlike the other views
 * here, it derives directly from UserControl.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for CharacteristicCurveUserControl.xaml
    /// </summary>
    public partial class CharacteristicCurveUserControl : UserControl
    {
        public CharacteristicCurveUserControl()
        {
            InitializeComponent();
        }

    }
}
