/*
 * Keeps the list of activated inverters shown in a data grid and merges inverter files into one
 * encrypted storage file under the user's local application data folder. LoadDataGridItemsSource
 * fills InvertersList from that storage, or with an empty table from ActivationManager when there
 * is none. MergeInvertersList reads each chosen file into a table, imports all of them into the
 * storage, reloads the list and reports the count through NotifyEvent. When the storage cannot be
 * decrypted it is backed up and deleted, and errors reach the view through ErrorEncountered.
 * ImportEnabled stays false while a merge runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ALTEVEL.Data;
using MultiMelriTro.EventArguments;

using log4net;
using InverterCertification;
using MultiMelriTro.Helpers;
using MultiMelriTro.Resources;
using System.Security.Cryptography;
using System.Linq;

namespace MultiMelriTro.ViewModels
{
    public class ActivatedInvertersViewModel : ViewModelBase
    {
        /// <summary>
        /// The storage file lies inside FullProjectPath, the folder that GetExistingInverters
        /// creates when it is missing and that also receives the backup copy.
        /// </summary>
        protected readonly string ActivationStorageFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName, "ActivationStorage.enc");
        protected readonly string FullProjectPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);

        private ICommand importCommand;

        private DataView invertersList;
        private bool importEnabled = true;

        public event ViewEvent          OpenFileDialogEvent;
        public event GeneralEvent       NotifyEvent;
        public event ErrorEvent         ErrorEncountered;

        protected void OnErrorEncountered(string message, MessageBoxImage icon)
        {
            // The delegate is copied before the null check, so an unsubscribe on another thread
            // between the check and the call cannot leave a null to invoke.
            ErrorEvent eventCopy = ErrorEncountered;
            if (eventCopy != null)
            {
                eventCopy(this, message, icon);
            }
        }

        protected void OnNotifyEvent(string message, MessageBoxImage icon)
        {
            if (NotifyEvent != null)
            {
                NotifyEvent(this, message, icon);
            }
        }
        
        /// <summary>
        /// Undoes what a merge set up. It is used when reading the chosen files fails, because
        /// MergeInvertersList then returns before reaching its finally block.
        /// </summary>
        private void HandleVisuallyImportFail()
        {
            ImportEnabled = true;
            Mouse.OverrideCursor = Cursors.Arrow;
        }
        private void OnOpenFileDialog()
        {
            ViewEvent handler = OpenFileDialogEvent;
            if (handler != null) handler(this, new EventArgs());
        }
        
        /// <summary>
        /// Adds the tables one by one and sums the counts ActivationManager returns, so the result
        /// is what the import reports as added, not the number of rows read. The list is then
        /// reloaded from the file so the grid shows what was stored. Exceptions from the import
        /// propagate to MergeInvertersList.
        /// </summary>
        private int ImportInvertersToActivationStorage(List<DataTable> newInvertersTablesList)
        {
            int counter = 0;

            foreach (DataTable newInvertersTable in newInvertersTablesList)
            {
                counter += ActivationManager.ImportActivatedInverters(newInvertersTable, ActivationStorageFullPath);
            }

            InvertersList = ActivationManager.LoadActivatedInverters(ActivationStorageFullPath).DefaultView;
            InvertersList.ApplyDefaultSort = true;

            OnImportedInverters(newInvertersTablesList);

            return counter;
        }

        public void LoadDataGridItemsSource()
        {
            InvertersList = GetExistingInverters().DefaultView;
            InvertersList.ApplyDefaultSort = true;
        }

        /// <summary>
        /// Returns the stored inverters, or an empty inverter table when no storage file is found
        /// or it fails to decrypt. In the second case the storage is backed up and deleted, and an
        /// error is raised first.
        /// </summary>
        private DataTable GetExistingInverters()
        {
            bool invertersAlreadyExist = false;

            DirectoryInfo projPath = new DirectoryInfo(FullProjectPath);
            string activStorage = "ActivationStorage.enc";

            if (!projPath.Exists)
            {
                Directory.CreateDirectory(projPath.FullName);
            }

            // The name match is by substring, so a name that only contains ActivationStorage.enc
            // also counts, while the load below reads ActivationStorageFullPath itself.
            foreach (FileInfo fileInf in projPath.GetFiles())
            {
                if (fileInf.Name.Contains(activStorage))
                {
                    invertersAlreadyExist = true;
                    break;
                }
            }

            if (invertersAlreadyExist)
            {
                try
                {
                    return ActivationManager.LoadActivatedInverters(ActivationStorageFullPath);
                }
                catch (CryptographicException)
                {
                    string errorMessage;
                    HandleCryptographicException(out errorMessage);
                    OnErrorEncountered(errorMessage, MessageBoxImage.Exclamation);
                    return ActivationManager.GetInverterDataTable();
                }
            }
            else
            {
                return ActivationManager.GetInverterDataTable();
            }
        }

        /// <summary>
        /// Reads every chosen file with the same loader used for the storage and totals their rows.
        /// The first file that fails to decrypt or is missing stops the loop: the import controls
        /// are restored, an error naming that file (kept in fileName) is raised, and false is
        /// returned. Other exceptions are not caught here.
        /// </summary>
        private bool GetNewInvertersTablesFromXamlFiles(string[] newFilesToMerge, out List<DataTable> newInvertersTablesList, out int newInvertersNumber)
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
                HandleVisuallyImportFail();
                OnErrorEncountered(ActivatedInverters.ErrorImportFileCorruptedMessage.SafeFormat(fileName), MessageBoxImage.Exclamation);
                return false;
            }
            catch (FileNotFoundException)
            {
                Log.Warn("One imported file is not found.");
                HandleVisuallyImportFail();
                OnErrorEncountered(ActivatedInverters.ErrorImportFileNotFoundMessage.SafeFormat(fileName), MessageBoxImage.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Builds the corruption message, then copies the storage to ActivationStorage.bak,
        /// replacing an older backup, and deletes the storage. Access denials are caught and added
        /// to the message; other exceptions propagate. Returns true when the delete succeeded and
        /// false when it was refused, which MergeInvertersList uses to decide whether to rebuild
        /// the storage.
        /// </summary>
        private bool HandleCryptographicException(out string errorMessage)
        {
            bool activationReadOnly = true;

            errorMessage = ActivatedInverters.ErrorLoadActivationCorruptedMessage.SafeFormat(ActivationStorageFullPath);

            string backUpFileFullname = Path.Combine(FullProjectPath, "ActivationStorage.bak");
            try
            {
                File.Copy(ActivationStorageFullPath, backUpFileFullname, overwrite: true);
                errorMessage += Environment.NewLine + Environment.NewLine +
                                ActivatedInverters.ErrorBakFileCreatedMessage.SafeFormat(backUpFileFullname);
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage += Environment.NewLine + Environment.NewLine +
                                ActivatedInverters.ErrorBakFileReadOnlyMessage.SafeFormat(backUpFileFullname);
            }

            try
            {
                File.Delete(ActivationStorageFullPath);
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage += Environment.NewLine + Environment.NewLine +
                                ActivatedInverters.ErrorActivationReadOnlyMessage;
                activationReadOnly = false;
            }

            return activationReadOnly;
        }

        /// <summary>
        /// Import is disabled first and turned back on either by the read-failure path or by the
        /// finally block; storage write errors are reported, not thrown.
        /// </summary>
        public void MergeInvertersList(string[] newFilesToMerge)
        {
            ImportEnabled = false;

            List<DataTable> newInvertersTablesList;
            int newInvertersNumber = 0;
            int addedInvertersNumber = 0;
            string errorMessage = string.Empty;

            // Nothing is written unless every file was read.
            if (!GetNewInvertersTablesFromXamlFiles(newFilesToMerge, out newInvertersTablesList, out newInvertersNumber))
            {
                return;
            }

            // View changes according to newInvertersNumber
            if (newInvertersNumber > 1000)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }

            try
            {
                addedInvertersNumber = ImportInvertersToActivationStorage(newInvertersTablesList);
                OnNotifyEvent(ActivatedInverters.InvertersSuccessfullyImported.SafeFormat(addedInvertersNumber), MessageBoxImage.Asterisk);
            }
            catch (UnauthorizedAccessException)
            {
                Log.Warn("ActivationStorage file may not have authorized access to be edited.");
                OnErrorEncountered(ActivatedInverters.ActivationStorageFileReadOnly, MessageBoxImage.Exclamation);
            }
            catch (CryptographicException)
            {
                Log.Warn("ActivationStorage file may be corrupted.");
                string errMessage;

                // When the corrupt storage was deleted, it is rebuilt from the table now shown in
                // the grid and the new tables are imported again; when the delete was refused,
                // only the error is shown.
                if (HandleCryptographicException(out errMessage))
                { 
                    OnErrorEncountered(errMessage + Environment.NewLine + Environment.NewLine + ActivatedInverters.RecreateActivationStorageMessage, MessageBoxImage.Exclamation);
                    // The in-memory list is written back first so inverters held in the deleted
                    // file stay in the storage.
                    ActivationManager.ImportActivatedInverters(InvertersList.Table, ActivationStorageFullPath);
                    addedInvertersNumber = ImportInvertersToActivationStorage(newInvertersTablesList);

                    OnNotifyEvent(ActivatedInverters.InvertersSuccessfullyImported.SafeFormat(addedInvertersNumber), MessageBoxImage.Asterisk);
                }
                else
                {
                    OnErrorEncountered(errMessage, MessageBoxImage.Exclamation);
                }
            }
            finally
            {
                ImportEnabled = true;

                if (newInvertersNumber > 1000)
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }
        }

        public ICommand ImportCommand
        {
            get
            {
                // Created on first read; running it only raises OpenFileDialogEvent.
                return importCommand ?? (importCommand = new RelayCommand(param => OnOpenFileDialog()));
            }
        }

        public DataView InvertersList
        {
            get
            {
                return invertersList;
            }

            // The change notification makes a bound grid pick up each newly assigned view.
            set
            {
                invertersList = value;
                OnPropertyChanged("InvertersList");
            }
        }

        public bool ImportEnabled
        {
            get
            {
                return importEnabled;
            }

            set
            {
                importEnabled = value;
                OnPropertyChanged("ImportEnabled");
            }
        }
    }
}
