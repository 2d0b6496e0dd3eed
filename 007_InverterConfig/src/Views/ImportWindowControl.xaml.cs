/*
 * Code-behind for the import view; its constructor only builds the controls declared in its XAML.
 */
#region
using InverterConfig.UI;
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class ImportWindowControl : ViewControlBase
    {
        public ImportWindowControl()
        {
            InitializeComponent();
        }
    }
}
