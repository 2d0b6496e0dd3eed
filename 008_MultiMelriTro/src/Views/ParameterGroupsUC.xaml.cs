using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MultiMelriTro.ViewModels;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// The main window's content: commands, parameter file import, setting groups and the inverter list.
    /// </summary>
    public partial class ParameterGroupsUC : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterGroupsUC"/> class.
        /// </summary>
        public ParameterGroupsUC()
        {
            InitializeComponent();
        }

        private void BrowseImportFile(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                ImportSettingsViewModel importViewModel = ((MainViewModel)DataContext).ImportViewModel;
                importViewModel.SelectedImportFilePath = dialog.FileName;
                importViewModel.ImportParameters();
            }
        }
    }
}
