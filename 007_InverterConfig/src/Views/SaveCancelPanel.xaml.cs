using System.Windows.Controls;

namespace InverterConfig.Views
{
    public partial class SaveCancelPanel : UserControl
    {
        public SaveCancelPanel()
        {
            InitializeComponent();
        }
    }
}
