/*
 * Code-behind for a user control: when its combo box selection changes, it tells the
 * AnalogInputViewModel in its DataContext to update the selected sensor.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.AnalogInputs
{
    /// <summary>
    /// Interaction logic for AnalogInputView.xaml
    /// </summary>
    public partial class AnalogInputView : UserControl
    {
        public AnalogInputView()
        {
            this.InitializeComponent();
        }

        private void combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cont = this.DataContext as AnalogInputViewModel;

            cont.UpdateSelectedSensor();
        }
    }
}
