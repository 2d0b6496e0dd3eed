/*
 * Code-behind for the parameter import view. A click on the browse button opens a single-file
 * picker that starts in the import directory given by PathsManager, and a confirmed selection is
 * handed to the bound view model's TryImportFile.
 */
namespace InverterConfig.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;
    using InverterConfig.Helpers;
    using Resources;
    using Views;

    using ViewModels;

    /// <summary>
    /// Interaction logic for ParameterImportWindowControl.xaml.
    /// </summary>
    public partial class ParameterImportWindowControl
    {
        public ParameterImportWindowControl()
        {
            this.InitializeComponent();
        }

        #region EventHandlers

        private void OnBrowseButtonClicked(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = ".enc";
            // The format yields the localized label followed by "|*.plst", so the picker lists
            // only files matching that pattern.
            dlg.Filter = string.Format("{0} {1}", InverterConfig.Resources.ParameterImportWindow.ParametersImportFiles, "|*.plst");
            dlg.FilterIndex = 0;
            dlg.FileName = string.Empty;
            dlg.InitialDirectory = PathsManager.GetImportParametersFileDirectory();
            dlg.ValidateNames = true;
            dlg.Multiselect = false;

            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
            {
                // The DataContext is set outside this class. If the user cancels, or the
                // DataContext is not a ParameterImportViewModel, the chosen file is dropped
                // without any message.
                var parameterImportViewModel = this.DataContext as ParameterImportViewModel;
                if (parameterImportViewModel != null)
                {
                    parameterImportViewModel.TryImportFile(dlg.FileName);
                }
            }
        }

        #endregion
    }
}
