using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using Business;
using Business.Extensions;
using InverterCertification;
using InverterConfig.Helpers;
using InverterConfig.UI;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// View model of the import window: shows the inverters in the encrypted activation storage and
    /// merges the chosen activation files into that storage.
    /// </summary>
    public class ImportViewModel : InverterConfigViewModelBase
    {
        /// <summary>
        /// The storage folder: the per-user local application data folder, under the company and
        /// product names.
        /// </summary>
        protected readonly string FullProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);

        /// <summary>
        /// The activation storage file inside <see cref="FullProjectPath"/>.
        /// </summary>
        protected readonly string ActivationStorageFullPath;

        private ICommand importCommand;
        private DataView invertersList;
        private bool importEnabled = true;

        /// <summary>
        /// Creates the view model; the grid is filled by <see cref="LoadDataGridItemsSource"/>.
        /// </summary>
        public ImportViewModel(Connection connection)
            : base(connection)
        {
            ActivationStorageFullPath = Path.Combine(FullProjectPath, "ActivationStorage.enc");
        }

        /// <summary>
        /// Raised by the import command: the window asks the user for the files to merge.
        /// </summary>
        public event EventHandler OpenFileDialogEvent;

        /// <summary>
        /// Raised with the message that the import succeeded.
        /// </summary>
        public event Action<object, string, MessageBoxImage> NotifyEvent;

        /// <summary>
        /// Raised with the message of a file that could not be read or written.
        /// </summary>
        public event Action<object, string, MessageBoxImage> ErrorEncountered;

        /// <summary>
        /// Opens the file dialog of the window.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return importCommand ?? (importCommand = new RelayCommand(param => OnOpenFileDialog()));
            }
        }

        /// <summary>
        /// The inverters in the activation storage, as the grid shows them.
        /// </summary>
        public DataView InvertersList
        {
            get
            {
                return invertersList;
            }

            set
            {
                invertersList = value;
                RaisePropertyChanged("InvertersList");
            }
        }

        /// <summary>
        /// False while a merge runs.
        /// </summary>
        public bool ImportEnabled
        {
            get
            {
                return importEnabled;
            }

            set
            {
                importEnabled = value;
                RaisePropertyChanged("ImportEnabled");
            }
        }

        /// <summary>
        /// Fills the grid from the activation storage; a corrupted storage is backed up and
        /// deleted, and the grid starts empty.
        /// </summary>
        public void LoadDataGridItemsSource()
        {
            InvertersList = GetExistingInverters().DefaultView;
            InvertersList.ApplyDefaultSort = true;
        }

        /// <summary>
        /// Reads every file first, so one foreign, corrupted or missing file stops the whole merge,
        /// then merges them into the activation storage and reloads the grid from it.
        /// </summary>
        public void MergeInvertersList(string[] newFilesToMerge)
        {
            List<DataTable> newInvertersTablesList;
            int newInvertersNumber;

            if (!GetNewInvertersTables(newFilesToMerge, out newInvertersTablesList, out newInvertersNumber))
            {
                return;
            }

            ImportEnabled = false;
            // Only a large merge shows the wait cursor.
            Busy = newInvertersNumber > 1000;
            try
            {
                OnNotifyEvent(Resources.ImportWindow.InvertersSuccessfullyImported.SafeFormat(ImportInvertersToActivationStorage(newInvertersTablesList)));
            }
            catch (UnauthorizedAccessException)
            {
                Log.Warn("ActivationStorage file may not have authorized access to be edited.");
                OnErrorEncountered(Resources.ImportWindow.ActivationStorageFileReadOnly);
            }
            catch (CryptographicException)
            {
                Log.Warn("ActivationStorage file may be corrupted.");
                string errorMessage;

                if (HandleCryptographicException(out errorMessage))
                {
                    OnErrorEncountered(errorMessage + Environment.NewLine + Environment.NewLine + Resources.ImportWindow.RecreateActivationStorageMessage);
                    // The deleted storage is rebuilt from the rows the grid still holds, then the
                    // new files are merged on top of them.
                    ActivationManager.ImportActivatedInverters(InvertersList.Table, ActivationStorageFullPath);
                    OnNotifyEvent(Resources.ImportWindow.InvertersSuccessfullyImported.SafeFormat(ImportInvertersToActivationStorage(newInvertersTablesList)));
                }
                else
                {
                    OnErrorEncountered(errorMessage);
                }
            }
            finally
            {
                ImportEnabled = true;
                Busy = false;
            }
        }

        private void OnOpenFileDialog()
        {
            EventHandler handler = OpenFileDialogEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnNotifyEvent(string message)
        {
            Action<object, string, MessageBoxImage> handler = NotifyEvent;
            if (handler != null)
            {
                handler(this, message, MessageBoxImage.Asterisk);
            }
        }

        private void OnErrorEncountered(string message)
        {
            Action<object, string, MessageBoxImage> handler = ErrorEncountered;
            if (handler != null)
            {
                handler(this, message, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Returns the number of entries that were new to the storage.
        /// </summary>
        private int ImportInvertersToActivationStorage(List<DataTable> newInvertersTablesList)
        {
            int counter = 0;

            Directory.CreateDirectory(FullProjectPath);
            foreach (DataTable newInvertersTable in newInvertersTablesList)
            {
                counter += ActivationManager.ImportActivatedInverters(newInvertersTable, ActivationStorageFullPath);
            }

            InvertersList = ActivationManager.LoadActivatedInverters(ActivationStorageFullPath).DefaultView;
            InvertersList.ApplyDefaultSort = true;

            return counter;
        }

        private DataTable GetExistingInverters()
        {
            try
            {
                return ActivationManager.LoadActivatedInverters(ActivationStorageFullPath);
            }
            catch (FileNotFoundException)
            {
                return ActivationManager.GetInverterDataTable();
            }
            catch (CryptographicException)
            {
                string errorMessage;
                HandleCryptographicException(out errorMessage);
                OnErrorEncountered(errorMessage);
                return ActivationManager.GetInverterDataTable();
            }
        }

        /// <summary>
        /// fileName tracks the file being read, so the error message can name it.
        /// </summary>
        private bool GetNewInvertersTables(string[] newFilesToMerge, out List<DataTable> newInvertersTablesList, out int newInvertersNumber)
        {
            string fileName = string.Empty;

            newInvertersTablesList = new List<DataTable>();
            newInvertersNumber = 0;

            try
            {
                foreach (string theFile in newFilesToMerge)
                {
                    fileName = theFile;
                    DataTable newInvertersPerFile = ActivationManager.LoadActivatedInverters(theFile);
                    newInvertersNumber += newInvertersPerFile.Rows.Count;
                    newInvertersTablesList.Add(newInvertersPerFile);
                }
                return true;
            }
            catch (CryptographicException)
            {
                Log.Warn("One imported file may be corrupted.");
                OnErrorEncountered(Resources.ImportWindow.ErrorImportFileCorruptedMessage.SafeFormat(fileName));
                return false;
            }
            catch (FileNotFoundException)
            {
                Log.Warn("One imported file is not found.");
                OnErrorEncountered(Resources.ImportWindow.ErrorImportFileNotFoundMessage.SafeFormat(fileName));
                return false;
            }
        }

        /// <summary>
        /// Copies the corrupted storage to a .bak file, overwriting any older copy, then deletes
        /// the storage. Returns false only when the delete is refused; the message collects one
        /// note for each outcome.
        /// </summary>
        private bool HandleCryptographicException(out string errorMessage)
        {
            bool storageDeleted = true;
            string backUpFileFullname = Path.Combine(FullProjectPath, "ActivationStorage.bak");

            errorMessage = Resources.ImportWindow.ErrorLoadActivationCorruptedMessage.SafeFormat(ActivationStorageFullPath);
            try
            {
                File.Copy(ActivationStorageFullPath, backUpFileFullname, overwrite: true);
                errorMessage += Environment.NewLine + Environment.NewLine + Resources.ImportWindow.ErrorBakFileCreatedMessage.SafeFormat(backUpFileFullname);
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage += Environment.NewLine + Environment.NewLine + Resources.ImportWindow.ErrorBakFileReadOnlyMessage.SafeFormat(backUpFileFullname);
            }

            try
            {
                File.Delete(ActivationStorageFullPath);
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage += Environment.NewLine + Environment.NewLine + Resources.ImportWindow.ErrorActivationReadOnlyMessage;
                storageDeleted = false;
            }

            return storageDeleted;
        }
    }
}
