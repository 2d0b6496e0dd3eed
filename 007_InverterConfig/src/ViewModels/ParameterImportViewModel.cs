using System;
using System.Threading;
using System.Windows;
using ALTEVEL.ImportExport;
using Business;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// View model of the parameter import window: reads a parameter list file and writes its values
    /// to the connected inverter, limited to the parameter groups the user checked.
    /// </summary>
    public class ParameterImportViewModel : SavingViewModel
    {
        private double importProgress;

        /// <summary>
        /// Creates the view model on the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public ParameterImportViewModel(Connection connection)
            : base(connection, null)
        {
            CanSaveUserSettings = true;
        }

        /// <summary>Gets or sets whether user settings are written.</summary>
        public bool CanSaveUserSettings { get; set; }

        /// <summary>Gets or sets whether country settings are written.</summary>
        public bool CanSaveCountrySettings { get; set; }

        /// <summary>Gets or sets whether grid management settings are written.</summary>
        public bool CanSaveGridManagement { get; set; }

        /// <summary>Gets whether an import wrote parameters, so the main window must read them again.</summary>
        public bool RefreshParametersNeeded { get; private set; }

        /// <summary>Gets the progress of the write, 0 to 100.</summary>
        public double ImportProgress
        {
            get { return importProgress; }
            private set
            {
                importProgress = value;
                RaisePropertyChanged("ImportProgress");
            }
        }

        /// <summary>
        /// Reads the file and, if it is a parameter list, writes its values in the background.
        /// </summary>
        /// <param name="path">Path of the parameter list file.</param>
        public void TryImportFile(string path)
        {
            if (!CanSaveUserSettings && !CanSaveCountrySettings && !CanSaveGridManagement)
            {
                ShowMessage(ParameterImportWindow.NoParametersTypeChecked, MessageBoxImage.Exclamation);
                return;
            }

            var importer = new ParameterImporter(Connection.Inverter)
            {
                CanSaveUserSettings = CanSaveUserSettings,
                CanSaveCountrySettings = CanSaveCountrySettings,
                CanSaveGridManagement = CanSaveGridManagement
            };
            ALTEVEL.Data.ParameterList parameters = null;
            if (!importer.ImportParameterListFile(path, ref parameters))
            {
                ShowMessage(ParameterImportWindow.ImportFailedText, MessageBoxImage.Error);
                return;
            }

            importer.ProgressValueChanged += (sender, e) => ImportProgress = e.Value;
            IsSaving = true;
            bool written = false;
            ProgressViewModel.ExecuteProgressTask(ParameterImportWindow.SavingImportedParameterList, () =>
            {
                try
                {
                    importer.WriteParametersList(parameters.GetAllParameterValues(), true, CancellationToken.None);
                    written = !importer.HasImportError;
                }
                catch (SavingException ex)
                {
                    Log.Warn("Import of " + path + " failed", ex);
                }
            }, () =>
            {
                IsSaving = false;
                RefreshParametersNeeded = true;
                ImportProgress = 0;
                ShowMessage(written ? ParameterImportWindow.SavingImporteParametersSucceeded : ParameterImportWindow.SavingImportedParametersFailed,
                    written ? MessageBoxImage.Information : MessageBoxImage.Error);
            });
        }

        private void ShowMessage(string message, MessageBoxImage icon)
        {
            requestService.RequestMessageBox(new RequestMessageBoxEventArgs(message, AssemblyInformation.ProductName, MessageBoxButton.OK, icon), this);
        }
    }
}
