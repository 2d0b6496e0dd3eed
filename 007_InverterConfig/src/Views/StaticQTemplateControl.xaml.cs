/*
 * Code-behind for a WPF UserControl template; its constructor only builds the XAML-declared
 * controls.
 */
#region
using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class StaticQTemplateControl : UserControl
    {
        public StaticQTemplateControl()
        {
            InitializeComponent();
        }
    }
}
