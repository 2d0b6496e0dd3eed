using System.Windows;
using Microsoft.Win32;
using MultiMelriTro.ViewModels;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// Lists the activated inverters and merges activation files into the list.
    /// </summary>
    public partial class ActivatedInvertersWindow : Window
    {
        /// <summary>
        /// Initializes a new instance and loads the activated inverters.
        /// </summary>
        public ActivatedInvertersWindow()
        {
            InitializeComponent();

            var viewModel = new ActivatedInvertersViewModel();
            viewModel.OpenFileDialogEvent += (sender, e) =>
            {
                var dialog = new OpenFileDialog { Multiselect = true };
                if (dialog.ShowDialog(this) == true)
                {
                    viewModel.MergeInvertersList(dialog.FileNames);
                }
            };
            viewModel.NotifyEvent += ShowMessage;
            viewModel.ErrorEncountered += ShowMessage;
            viewModel.ImportedInverters += (sender, importedInverters) =>
                ((MainViewModel)Owner.DataContext).UpdateInvertersListIsActivatedProperty(importedInverters);
            viewModel.LoadDataGridItemsSource();
            DataContext = viewModel;
        }

        private void ShowMessage(object sender, string message, MessageBoxImage icon)
        {
            MessageBox.Show(this, message, ((ViewModelBase)sender).ApplicationName, MessageBoxButton.OK, icon);
        }
    }
}
