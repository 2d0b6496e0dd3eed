/*
 * Code-behind for a WPF UserControl template; its constructor only builds the controls declared in
 * the paired XAML.
 */
#region
using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class VariableQReducedActivePowerTemplateControl : UserControl
    {
        public VariableQReducedActivePowerTemplateControl()
        {
            InitializeComponent();
        }
    }
}
