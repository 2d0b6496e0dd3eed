/*
 * Code-behind for a user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace InverterConfig.Views {
    
    public partial class ExternalSensor : UserControl {
        public ExternalSensor() {
            InitializeComponent();
        }
    }
}
