/*
 * Lets the user export the connected inverter's parameters to a .plst file or a .pdf file in a
 * chosen folder. The file name defaults to a resource text joined with the inverter's device type
 * and serial number, and the folder to a stored export path. The indexer validates both values,
 * and the two export commands can run only while neither has an error. A command marks the export
 * as in progress and hands an export method plus a completion callback to
 * ProgressViewModel.ExecuteProgressTask. The export method runs a ParameterExporter, feeds its
 * progress into ExportProgress and records success in a public flag, which the callback reads to
 * pick its message and reset the progress state.
 */
using System.Threading;
using InverterConfig.Helpers;
using InverterConfig.UI;
using System.IO;
using System.IO.Ports;
using InverterConfig.Resources;
using ComDLL.Device;
using Business;
using System.Windows.Input;
using System.Diagnostics;
using Business.Passwords;
using InverterConfig.EventArguments;
using System.Windows;
using System;
using System.ComponentModel;
using ALTEVEL.ImportExport;
using Business.Entities;


namespace InverterConfig.ViewModels
{
    public class ParameterExportViewModel : SavingViewModel
    {
        /// <summary>
        /// Set to true when an export command starts and back to false by the matching finished
        /// handler, whatever the outcome.
        /// </summary>
        private bool isExportInProgress;
        private string fileName;
        private string fileLocation;
        private ICommand closeCommand;
        private bool isExportProgressVisible;
        private double exportProgress;
        private ICommand browseCommand;
        private ICommand exportToXMLCommand;
        private ICommand exportToPDFCommand;

        public ParameterDescriptionRepository repository;
        /// <summary>
        /// Holds the outcome of the most recent XML export: true only when WriteToXml returned
        /// without throwing. ExportToXML writes it and the XML command's callback reads it.
        /// </summary>
        public bool exportToXMLSucces;
        public bool exportToPDFSucces;

        #region Constructors
        public ParameterExportViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            // GetDefaultFileName reads Connection.Inverter, so the connection passed to the base
            // constructor must already carry inverter properties.
            this.FileName = GetDefaultFileName();
            this.FileLocation = PathsManager.GetParameterExportPath();
        }
        #endregion Constructors
        /// <summary>
        /// Only writes an info log entry and has no other effect.
        /// </summary>
        public void ReadParameters()
        {
            Log.Info("The execution flow should not enter this method.");
        }

        #region Properties
        public bool IsExportInProgress
        {
            get
            {
                return isExportInProgress;
            }

            set
            {
                isExportInProgress = value;
                this.RaisePropertyChanged("IsExportInProgress");
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        public string FileLocation
        {
            get
            {
                return this.fileLocation;
            }

            set
            {
                this.fileLocation = value;
                this.RaisePropertyChanged("FileLocation");
            }
        }
        #endregion

        public ICommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    // Created on first access and cached afterwards; closing goes through the base
                    // CancelCommand.
                    this.closeCommand = new RelayCommand(param => this.CancelCommand.Execute(null));
                }

                return this.closeCommand;
            }
        }

        public bool IsExportProgressVisible
        {
            get
            {
                return this.isExportProgressVisible;
            }

            private set
            {
                this.isExportProgressVisible = value;
                this.RaisePropertyChanged("IsExportProgressVisible");
            }
        }

        public double ExportProgress
        {
            get
            {
                return this.exportProgress;
            }

            private set
            {
                this.exportProgress = value;
                this.RaisePropertyChanged("ExportProgress");
            }
        }

        public ICommand BrowseCommand
        {
            get
            {
                if (this.browseCommand == null)
                {
                    this.browseCommand = new RelayCommand(param => this.RequestBrowseDialog());
                }

                return this.browseCommand;
            }
        }

        public ICommand ExportToXMLCommand
        {
            get
            {
                if (this.exportToXMLCommand == null)
                {
                    // The callback lambda reads exportToXMLSucces when it is invoked, not when the
                    // command is created, so it sees the value the export method left behind.
                    // Whether the command is enabled comes from CanExecuteExportCommand.
                    this.exportToXMLCommand = new RelayCommand(param => this.OnExportToXMLCommand(() => OnExportXmlFinished(exportToXMLSucces)), x => this.CanExecuteExportCommand);
                }

                return this.exportToXMLCommand;
            }
        }

        public ICommand ExportToPDFCommand
        {
            get
            {
                if (this.exportToPDFCommand == null)
                {
                    this.exportToPDFCommand = new RelayCommand(param => this.OnExportToPDFCommand(() => OnExportPdfFinished(exportToPDFSucces)), x => this.CanExecuteExportCommand);
                }

                return this.exportToPDFCommand;
            }
        }
        public override string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Checks run in order and stop at the first non-empty message, so only one error per
        /// property is reported. For example, an empty FileName returns the empty-name message
        /// without running the other checks. Column names other than these two return null.
        /// </summary>
        public override String this[string columnName]
        {
            get
            {
                string result = null;

                switch (columnName)
                {
                    case "FileName":
                        result = ValidationCheckEmptyName(this.FileName, columnName, Messages.EmptyFileNameMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckIllegalCharacters(this.FileName, columnName, Messages.FileNameCannotContainIllegalCharactersMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationMaxName(this.FileName, columnName, Messages.FileNameBiggerThan255);
                        // The duplicate check combines FileName with FileLocation, so FileName's
                        // validity also depends on the chosen folder.
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckAlreadyExistsFile(this.FileName, this.FileLocation, columnName, Messages.DuplicateFileProjectText);
                        break;

                    case "FileLocation":
                        result = ValidationCheckEmptyName(this.FileLocation, columnName, Messages.EmptyFileLocationPathMessageText);
                        // The path must exist before the character, access and format checks are
                        // run on it.
                        if (String.IsNullOrEmpty(result))
                            result = ValidateCheckPathExists(this.FileLocation, columnName, Messages.NotLocalPathMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckIllegalCharactersInPath(this.FileLocation, columnName, Messages.FileLocationCannotContainIllegalCharactersMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckPathWritable(this.FileLocation, columnName, Messages.PathAccessDeniedMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckPathWrongFormated(this.FileLocation, columnName, Messages.PathCannotContainIllegalCharactersMessageText);
                        if (String.IsNullOrEmpty(result))
                            result = ValidationCheckFolderWritable(this.FileLocation, columnName, Messages.AccessDeniedMessageText);
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Runs as the completion callback of the XML export. It clears the in-progress flag and
        /// shows either the success message or the XML error message. It then resets the progress
        /// to 0 and hides the bar in both cases.
        /// </summary>
        private void OnExportXmlFinished(bool exportSucces)
        {
            this.IsExportInProgress = false;
            if (exportSucces)
            {
                ShowMessageBox(ParameterExportWindow.ExportSuccesfullMessage);

                string xmlFilePath = Path.Combine(this.FileLocation, this.FileName + ".plst");
            }
            else
            {
                this.ShowMessageBox(ParameterExportWindow.ExportXMLErrorMessage);
            }
            this.ExportProgress = 0;
            this.IsExportProgressVisible = false;
        }
        private void OnExportPdfFinished(bool exportSucces)
        {
            this.IsExportInProgress = false;
            if (exportSucces)
            {
                ShowMessageBox(ParameterExportWindow.ExportSuccesfullMessage);

                string pdfFilePath = Path.Combine(this.FileLocation, this.FileName + ".pdf");
                // Process.Start with a bare file path opens the file with the application the
                // shell associates with .pdf.
                Process.Start(@pdfFilePath);
            }
            else
            {
                this.ShowMessageBox(ParameterExportWindow.ExportPDFErrorMessage);
            }
            this.ExportProgress = 0;
            this.IsExportProgressVisible = false;
        }

        private string GetDefaultFileName()
        {
            // With a field text P, device type T and serial number S, this yields "P-T-S". The
            // extension is added only at export time.
            string fileName = string.Format("{0}-{1}-{2}", ParameterExportWindow.ParametersField, Connection.Inverter.Properties.DeviceType,
                                                    Connection.Inverter.Properties.SerialNumber);
            return fileName;
        }

        private bool CanExecuteExportCommand
        {
            get
            {
                // A null result from GetErrors counts as "no error" for that property. Both
                // FileLocation and FileName must pass.
                if (GetErrors("FileLocation") == null && GetErrors("FileName") == null)
                    return true;
                else
                { return false; }
            }
        }

        private void OnExportToXMLCommand(Action callback)
        {
            // The flag is set before the task starts, so bindings see the running state for the
            // whole export.
            this.IsExportInProgress = true;

            // Passes the status text, the work method and the completion callback that reports the
            // result.
            ProgressViewModel.ExecuteProgressTask(MainWindow.ExportParameterStatus, this.ExportToXML, callback);
        }

        private void OnExportToPDFCommand(Action callback)
        {
            this.IsExportInProgress = true;

            ProgressViewModel.ExecuteProgressTask(MainWindow.ExportParameterStatus, this.ExportToPDF, callback);
        }
        public void ExportToXML()
        {
            try
            {
                // The bar is shown when the work starts and hidden again only by
                // OnExportXmlFinished.
                this.IsExportProgressVisible = true;

                // A newly constructed CancellationToken can never be signalled, so the write runs
                // until it completes or throws.
                CancellationToken ct = new CancellationToken();
                IExportParameters parameterImporterExporter;
                parameterImporterExporter = new ParameterExporter(this.Connection.Inverter);
                // Each progress event from the exporter is copied into ExportProgress through
                // OnExportProgressChanged.
                parameterImporterExporter.ProgressValueChanged += this.OnExportProgressChanged;
                // The target path is FileLocation joined with FileName plus ".plst".
                parameterImporterExporter.WriteToXml(true, Path.Combine(this.FileLocation, this.FileName + ".plst"), ct);

                // These lines are reached only if WriteToXml did not throw, so only a folder that
                // succeeded is stored and saved to user settings.
                Properties.Settings.Default.ExportParameterPath = this.FileLocation;
                Properties.Settings.Default.Save();
                this.exportToXMLSucces = true;
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown. The flag becomes false, so the
                // callback shows the error message.
                this.Log.Warn("ExportToXML: Error occurred", exception);
                this.exportToXMLSucces = false;
            }
        }

        private void OnExportProgressChanged(object sender, ALTEVEL.ImportExport.ProgressChangedEventArgs e)
        {
            // Copies the exporter's value straight into ExportProgress, which raises the change
            // notification for the bound progress bar.
            this.ExportProgress = e.Value;
        }

        private void RequestBrowseDialog()
        {
            // The dialog is requested through requestService under a string key. The handler of
            // that key is responsible for supplying the folder.
            this.requestService.LaunchRequest("RequestBrowseDialog");
        }

        /// <summary>
        /// Mirrors ExportToXML, but writes to FileName plus ".pdf" and sets exportToPDFSucces,
        /// which the PDF callback reads.
        /// </summary>
        public void ExportToPDF()
        {
            try
            {
                this.IsExportProgressVisible = true;
                CancellationToken ct = new CancellationToken();
                IExportParameters parameterImporterExporter;
                parameterImporterExporter = new ParameterExporter(this.Connection.Inverter);
                parameterImporterExporter.ProgressValueChanged += this.OnExportProgressChanged;
                parameterImporterExporter.WriteToPdf(true, Path.Combine(this.FileLocation, this.FileName + ".pdf"), ct);

                Properties.Settings.Default.ExportParameterPath = this.FileLocation;
                Properties.Settings.Default.Save();
                this.exportToPDFSucces = true;
            }
            catch (Exception exception)
            {
                this.Log.Warn("ExportToPDF: Error occurred", exception);
                this.exportToPDFSucces = false;
            }
        }

        private void ShowMessageBox(string message)
        {
            // Used for both success and error texts, so every message shows the product name as
            // its title, an OK button and the Information icon.
            this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(message, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Information), this);
        }
    }
}
