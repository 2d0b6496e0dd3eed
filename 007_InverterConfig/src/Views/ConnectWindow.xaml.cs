using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Business;
using InverterConfig.ViewModels;
using System.Net.Sockets;
using InverterConfig.Helpers;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ConnectWindow.xaml
    /// </summary>
    public partial class ConnectWindow : WindowBase
    {
        #region Private variables

        /// <summary>
        /// The viewMocel for this interface
        /// </summary>
        ConnectWindowViewModel viewModel;

        /// <summary>
        /// Indicates if the connect was succeeded
        /// </summary>
        private Boolean connectSucceeded = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection"></param>
        public ConnectWindow(Connection connection) : base(connection)
        {
            // Any failure while building the window is treated as fatal and ends the whole
            // application with exit code -1.
            try
            {
                InitializeComponent();

                viewModel = new ConnectWindowViewModel(connection);

                // The overlay starts as Disconnected because no connection exists yet when the
                // window opens.
                viewModel.TaskbarOverlay = new BitmapImage(new Uri("pack://application:,,,/Icons/Disconnected.ico", UriKind.RelativeOrAbsolute));

                // The view model raises these events and the view decides whether to close,
                // because closing needs access to the window.
                viewModel.Connect += ConnectCommand;
                viewModel.Cancel += CancelCommand;

                // Create the DataContext
                this.DataContext = viewModel;

            }
            catch (Exception ex)
            {
                Log.Fatal("Error starting the connect interface.", ex);
                // The message template takes a line break as its single format argument.
                MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentCulture, InverterConfig.Resources.Messages.UnexpectedErrorMessageText, Environment.NewLine), AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
                App.Current.Shutdown(-1);
            }

        }

        #endregion

        #region Public properties

        /// <summary>
        /// Indicates of the connection ewas succeeded
        /// </summary>
        public Boolean ConnectSucceeded
        {
            // Callers read this after the window has closed to learn whether to go on with the
            // connect.
            get { return connectSucceeded; }
            set { connectSucceeded = value; }
        }

        #endregion

        #region Command Eventhandlers

        /// <summary>
        /// Handles a cancel command
        /// </summary>
        private void CancelCommand(object sender, EventArgs e)
        {
            connectSucceeded = false;
            this.Close();
        }

        /// <summary>
        /// Closes the window only when the inputs for the chosen transport are filled in; otherwise
        /// it focuses the missing field and resets OkButtonPressed so the user can try again.
        /// </summary>
        private void ConnectCommand(object sender, EventArgs e)
        {
            // Push the combo selection into the view model first, so UseCom and the checks below
            // see the current port.
            var bindingExpression = this.portCBO.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty);
            bindingExpression.UpdateSource();

            // A COM connection needs a selected port; connectSucceeded is left as it is here.
            if (this.viewModel.UseCom && this.portCBO.SelectedItem == null)
            {
                if (this.portCBO.SelectedItem == null)
                {
                    this.portCBO.Focus();
                    this.viewModel.OkButtonPressed = false;
                }
            }
            else if (this.viewModel.UseEthernet && this.cbUrl.IsChecked == true && String.IsNullOrWhiteSpace(this.tbHostName.Text))
            {
                connectSucceeded = false;
                this.tbHostName.Focus();
                this.viewModel.OkButtonPressed = false;
            }
            else
            {
                connectSucceeded = true;
                this.Close();
            }
        }

        #endregion

        #region Event Handlers for validation

        /// <summary>
        /// Handles the focus of the USS text box 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ConstraintsFocusForUSSIntegerUpDown(object sender, RoutedEventArgs e)
        {
            // Cast the DataContext
            ConnectWindowViewModel viewModel = this.DataContext as ConnectWindowViewModel;
            if (viewModel != null)
            { 
                // ValidUss mirrors whether the up-down control currently has binding validation
                // errors; the focus and value-changed handlers share this same rule.
                if (Validation.GetErrors(ussAddress).Count > 0)
                {
                    viewModel.ValidUss = false;
                }
                else
                {
                    viewModel.ValidUss = true;
                }
            }
        }

        void ConstraintsValueForUSSIntegerUpDown(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Cast the DataContext
            ConnectWindowViewModel viewModel = this.DataContext as ConnectWindowViewModel;
            if (viewModel != null)
            {
                if (Validation.GetErrors(ussAddress).Count > 0)
                {
                    viewModel.ValidUss = false;
                }
                else
                {
                    viewModel.ValidUss = true;
                }
            }
        }

        /// <summary>
        /// Handles the focus of the TCP text box 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ConstraintsFocusForTCPIntegerUpDown(object sender, RoutedEventArgs e)
        {
            // Cast the DataContext
            ConnectWindowViewModel viewModel = this.DataContext as ConnectWindowViewModel;
            if (viewModel != null)
            {
                // ValidTcp is kept in step with the validation errors on the TCP port control,
                // just as ValidUss is for the USS address.
                if (Validation.GetErrors(tcpPortName).Count > 0)
                {
                    viewModel.ValidTcp = false;
                }
                else
                {
                    viewModel.ValidTcp = true;
                }
            }
        }

        /// <summary>
        /// Handles if the value of the TCP number changed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ConstraintsValueForTCPIntegerUpDown(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Cast the DataContext
            ConnectWindowViewModel viewModel = this.DataContext as ConnectWindowViewModel;
            if (viewModel != null)
            {
                if (Validation.GetErrors(tcpPortName).Count > 0)
                {
                    viewModel.ValidTcp = false;
                }
                else
                {
                    viewModel.ValidTcp = true;
                }
            }
        }

        /// <summary>
        /// Reset the View if the tcp raido button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbHostName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Assigning the value back to itself makes the bindings and validation run again for
            // the current text.
            textBox.Text = textBox.Text;
        }

        /// <summary>
        /// Reset the View if the com radio button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PortCBO_LostFocus(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Re-assigning the selection makes the bindings and validation run again, so the error
            // display matches the current value.
            comboBox.SelectedItem = comboBox.SelectedItem;
        }

        /// <summary>
        /// Reset the View if the tcp radio button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbHostName_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs when the control is enabled or disabled by switching transport, so stale
            // validation marks are refreshed.
            TextBox textBox = sender as TextBox;
            textBox.Text = textBox.Text;
            textBox.Focus();
            // Clear the error mark while the URL option is checked, so the empty field is not
            // shown red before the user types.
            if (this.cbUrl.IsChecked.Value)
            {
                Validation.ClearInvalid(textBox.GetBindingExpression(TextBox.TextProperty));
            }
        }

        /// <summary>
        /// Reset the View if the com radio button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbCOMPort_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.SelectedItem = combo.SelectedItem;
            // This condition is always true, so the error mark is cleared on every enable or
            // disable change.
            if (!rbCom.IsChecked.Value || rbCom.IsChecked.Value)
            {
                Validation.ClearInvalid(combo.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty));
            }
        }

        /// <summary>
        /// Reset the View if the mouse is pressed. This makes it possible to change the value in the combo box
        /// when it has been de-focussed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PortCBO_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            // Clearing the error mark on a mouse press lets the user open the combo box and pick a
            // new value.
            ComboBox combo = sender as ComboBox;
            combo.SelectedItem = combo.SelectedItem;
            // The binding can be missing, so the check stops ClearInvalid from getting a null
            // expression.
            if (combo.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty) != null)
            {
                Validation.ClearInvalid(combo.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedItemProperty));
            }
        }

        #endregion

    }
}
