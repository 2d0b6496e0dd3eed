using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

using Business.DeviceCapabilities;
using Business.Extensions;

using InverterConfig.Converters;
using InverterConfig.CustomMessageBoxes;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;

using ConnectWindow_Translation = InverterConfig.Resources.ConnectWindow;

namespace InverterConfig.UI.Connect
{
    public partial class ConnectWindow : WindowBase
    {
        private bool doExit = true; // indicates whether to call CancelConnect. if Connect is pressed it is set to false

        public ConnectWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Is called if properties are changed in the ViewModel.
        /// </summary>
        /// <param name="message"></param>
        protected override void NotificationMessageHandler(GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]> message)
        {
            base.NotificationMessageHandler(message);

            switch (message.Notification)
            {
                case "DoConnect":
                    doExit = false; // for connectiing set to false (not to call CancelConnect)
                    // doExit has to be cleared before Close, because connectWindow_Closed reads it
                    // once the window has closed; the other order would still launch
                    // CancelConnect.
                    Close();
                    break;
            }
        }

        private void connectWindow_Closed(object sender, EventArgs e) // called if user closes window
        {
            UnregisterNotificationHandlers(); // without this the ConnectWindowViewModel and its commands prevent garbage collection
            // Settings are saved on every close, whether the user connects or cancels; a
            // DataContext of another type skips the save.
            ConnectWindowViewModel viewModel = this.DataContext as ConnectWindowViewModel;
            if (viewModel != null)
                viewModel.SaveSettings();
            // doExit is still true here whenever the window was closed by anything other than a
            // "DoConnect" notification.
            if (doExit) new InverterConfig.Helpers.MessageRequestService().LaunchRequest("CancelConnect");
        }

        /// <summary>
        /// Raised once for each property of the grid's row type as its column is generated; a
        /// property with no case here keeps its default column and header.
        /// </summary>
        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // here set the header names of the grid
            switch (e.PropertyName)
            {
                case "Serial":
                    e.Column.Header = ConnectWindow_Translation.Serial;
                    break;

                case "InverterType":
                    e.Column.Header = ConnectWindow_Translation.InverterType;
                    break;

                case "IPAddress":
                    e.Column.Header = ConnectWindow_Translation.IPAddress;
                    break;

                case "Compatibility":
                    // The Compatibility column is replaced by a template column drawn from the
                    // "compatibilityTemplate" resource. SortMemberPath keeps it sortable, since a
                    // template column has no binding of its own to sort by. A cell style trigger
                    // sets the cell's tooltip, converted from the Compatibility value by
                    // CompatibilityConverter, only while the mouse is over the cell.
                    var dataGridTemplateColumn = new DataGridTemplateColumn();
                    dataGridTemplateColumn.Header = ConnectWindow_Translation.Compatibility;
                    dataGridTemplateColumn.CellTemplate = (DataTemplate)this.Resources["compatibilityTemplate"];
                    dataGridTemplateColumn.CanUserSort = true;
                    dataGridTemplateColumn.SortMemberPath = "Compatibility";
                    Binding toolTipBinding = new Binding("Compatibility");
                    toolTipBinding.Converter = new CompatibilityConverter();
                    var boolSetter = new Setter { Property = FrameworkElement.ToolTipProperty, Value = toolTipBinding };
                    var trigger = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
                    trigger.Setters.Add(boolSetter);
                    dataGridTemplateColumn.CellStyle = new Style(typeof(DataGridCell));
                    dataGridTemplateColumn.CellStyle.Triggers.Add(trigger);
                    e.Column = dataGridTemplateColumn;
                    break;

                // exclude the port member from the datagrid
                case "Port":
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Double-clicking a row acts on the selected inverter's compatibility. A compatible
        /// inverter is connected through the view model's ConnectCommand, and a wrong version shows
        /// the old-version box owned by this window. An unsupported device shows a message naming
        /// the product, and any other compatibility value does nothing.
        /// </summary>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var vm = this.DataContext as ConnectWindowViewModel;

            // SelectedInverter is null when the double-click does not land on a selected row;
            // nothing happens then.
            if (vm.SelectedInverter == null) return;
            DeviceCompatibility compatibility = vm.SelectedInverter.Compatibility;

            switch (compatibility) 
            {
                case DeviceCompatibility.Compatible:
                    vm.ConnectCommand.Execute(null);
                    break;
                case DeviceCompatibility.WrongVersion:
                    OldVersionMessageBoxNoReconnect.Show(messageBoxWindow => messageBoxWindow.Owner = this, string.Empty, Helpers.AssemblyInformation.ProductName,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                    break;
                case DeviceCompatibility.NoSupport:
                    ShowMessageBox(this, new RequestMessageBoxEventArgs(
                        Messages.HardwareNotSupported.SafeFormat(Helpers.AssemblyInformation.ProductName), Helpers.AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation));
                    break;
            }
        }
    }
}
