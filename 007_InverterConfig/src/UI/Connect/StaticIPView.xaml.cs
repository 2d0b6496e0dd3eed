using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using InverterConfig.Helpers;
using InverterConfig.Resources;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Interaction logic for StaticIPView.xaml
    /// </summary>
    public partial class StaticIPView : UserControl
    {
        /// <summary>
        /// Interaction logic for StaticIPView.xaml
        /// </summary>
        public StaticIPView()
        {
            // Validation handlers are wired in XAML to the up-down and host-name controls.
            InitializeComponent();
        }

        /// <summary>
        /// Checks to determine if the ussAddress is valide.
        /// The button will only be enabled if the uss address is valid.
        /// </summary>
        /// <param name="sender">Refrence to the object that raises the Event. (source)</param>
        /// <param name="e">Data of the event, type of event, status</param>
        private void ConstraintsFocusForUSSIntegerUpDown(object sender, RoutedEventArgs e)
        {
            // Also runs on focus change, because leaving the control can change its validation
            // errors without a value change.
            this.ValidateUssAddress();
        }

        /// <summary>
        /// Checks to determine if the ussAddress is valide.
        /// The button will only be enabled if the uss address is valid.
        /// </summary>
        /// <param name="sender">Refrence to the object that raises the Event. (source)</param>
        /// <param name="e">Data of the event, type of event, status</param>
        private void ConstraintsValueForUSSIntegerUpDown(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.ValidateUssAddress();
        }

        private void ValidateUssAddress()
        {
            StaticIPViewModel viewModel = DataContext as StaticIPViewModel;
            if (viewModel == null) return;
            // The flag reflects WPF binding errors on the control, so the view model depends on
            // the view to keep it current.
            viewModel.ValidUss = Validation.GetErrors(this.ussAddress).Count == 0;
        }

        /// <summary>
        /// Checks to determine if the tcpPort is valide.
        /// The button will only be enabled if the tcp port is valid.
        /// </summary>
        /// <param name="sender">Refrence to the object that raises the Event. (source)</param>
        /// <param name="e">Data of the event, type of event, status</param>
        private void ConstraintsFocusForTCPIntegerUpDown(object sender, RoutedEventArgs e)
        {
            ValidateTcpPort();
        }

        /// <summary>
        /// Checks to determine if the tcpPort is valide.
        /// The button will only be enabled if the tcp port is valid.
        /// </summary>
        /// <param name="sender">Refrence to the object that raises the Event. (source)</param>
        /// <param name="e">Data of the event, type of event, status</param>
        private void ConstraintsValueForTCPIntegerUpDown(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ValidateTcpPort();
        }

        private void ValidateTcpPort()
        {
            StaticIPViewModel viewModel = DataContext as StaticIPViewModel;
            if (viewModel == null) return;
            // Same as the USS check: ExecuteConnect only proceeds when this flag and ValidUss are
            // both true.
            viewModel.ValidTcp = Validation.GetErrors(this.tcpPortName).Count == 0;
        }

        //This textbox refreshes the validation of the binding on the textbox. When editing the textbox, text could be
        //Deemed valid so it should pass the textbox, and enable the connect button. When deleting, the valid text is still valid
        //(as the logic is operating on a clone of the text). When clicking on another item, the validation most still be run,
        //only changing the text can solve this without refactoring.

        private void TbHostName_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Assigning the text to itself pushes it through the binding again, so validation
            // reruns on focus loss.
            tb.Text = tb.Text;
        }

        private void PortCBO_LostFocus(object sender, RoutedEventArgs e)
        {
            var lb = sender as ComboBox;
            // Reassigning the selection reruns validation of the SelectedItem binding.
            lb.SelectedItem = lb.SelectedItem;
        }

        private void TbHostName_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tb = sender as TextBox;
            tb.Text = tb.Text;
            // Focus moves to the box when it is enabled or disabled, after validation has been
            // refreshed.
            tb.Focus();
            if (this.cbUrl.IsChecked.Value)
            {
                // In hostname mode the error shown for the box is cleared, so a newly enabled
                // field starts without a red border.
                Validation.ClearInvalid(tb.GetBindingExpression(TextBox.TextProperty));
            }
        }
    
        private void CbCOMPort_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var lb = sender as ComboBox;
            lb.SelectedItem = lb.SelectedItem;
            // This condition is always true, so the error on the COM port box is cleared on every
            // enable change.
            if (!rbCom.IsChecked.Value || this.rbCom.IsChecked.Value)
            {
                Validation.ClearInvalid(lb.GetBindingExpression(Selector.SelectedItemProperty));
            }
        }

        private void PortCBO_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            var lb = sender as ComboBox;
            lb.SelectedItem = lb.SelectedItem;
            // The binding can be missing, so it is checked before clearing the error.
            var bindingExpression = lb.GetBindingExpression(Selector.SelectedItemProperty);
            if (bindingExpression != null)
            {
                Validation.ClearInvalid(bindingExpression);
            }
        }
    }
}
