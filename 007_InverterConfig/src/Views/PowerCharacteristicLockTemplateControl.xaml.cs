/*
 * Code-behind for a WPF UserControl template whose constructor only builds the controls declared
 * in the paired XAML, with no handlers of its own.
 */
#region
using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class PowerCharacteristicLockTemplateControl : UserControl
    {
        public PowerCharacteristicLockTemplateControl()
        {
            InitializeComponent();
        }
    }
}
