/*
 * Code-behind for the parameter export view; it only loads the XAML-defined component tree.
 */
namespace InverterConfig.Views
{
    using System.Windows.Controls;
    using InverterConfig.UI;

    public partial class ParameterExportControl
    {
        public ParameterExportControl()
        {
            InitializeComponent();
        }
    }
}
