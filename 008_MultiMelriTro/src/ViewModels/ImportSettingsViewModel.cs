namespace MultiMelriTro.ViewModels
{
    using System;
    using System.Reflection;
    using System.Windows;

    using ALTEVEL.Data;
    using ALTEVEL.ImportExport;

    using ComDLL.Device;
    using ComDLL.Device.DeviceParameters;

    using EventArguments;

    using log4net;

    using Resources;

    /// <summary>
    ///     Handles the interaction '...' between the logic and the view of the 'Import
    ///     Parameters' window. M: UserInteractions V: ImportSettingsView VM:
    ///     ImportSettingsViewModel
    /// </summary>
    public class ImportSettingsViewModel : ViewModelBase
    {
        #region Static Fields

        /// <summary>
        ///     The logger.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Fields

        /// <summary>
        ///     check if import process is in progress
        /// </summary>
        private bool isImportInProgress;

        /// <summary>
        ///     Indicate if the import succeeded and the 'show imported params button'
        ///     should be visible
        /// </summary>
        private bool importFileSucceeded;

        /// <summary>
        ///     The selected import file path.
        /// </summary>
        private string selectedImportFilePath;

        /// <summary>
        ///     The imported parameters.
        /// </summary>
        private ParameterList parameters = new ParameterList();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportSettingsViewModel"/> class.
        /// </summary>
        public ImportSettingsViewModel()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets a value indicating whether can execute import command.
        /// </summary>
        /// <value><c>true</c> if can execute import command; otherwise, <c>false</c>.</value>
        private bool CanExecuteImportCommand
        {
            get
            {
                // Import is allowed only with a non-blank path that has no validation errors
                // recorded for that property.
                return !string.IsNullOrWhiteSpace(this.SelectedImportFilePath) && this.GetErrors("SelectedImportFilePath") == null;
            }
        }

        /// <summary>
        /// Setting this raises no change notification, so bindings do not see updates.
        /// </summary>
        public bool IsImportInProgress
        {
            get
            {
                return this.isImportInProgress;
            }

            set
            {
                this.isImportInProgress = value;
            }
        }


        public ParameterList Parameters
        {
            get
            {
                return this.parameters;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="ImportSettingsViewModel" />
        ///     is import file succeeded.
        /// </summary>
        /// <value>
        ///     <c>true</c> if import file succeeded; otherwise, <c>false</c>.
        /// </value>
        public bool ImportFileSucceeded
        {
            get
            {
                return this.importFileSucceeded;
            }

            set
            {
                this.importFileSucceeded = value;
                // A failed import drops any previously imported parameters, so stale values are
                // not shown. The field is replaced without notifying a change to Parameters.
                if (!this.importFileSucceeded && this.Parameters != null && this.Parameters.Count() != 0)
                {
                    this.parameters = new ParameterList();
                }

                // Only the derived visibility is announced, because the view binds to it rather
                // than to the flag.
                this.OnPropertyChanged("ParametersImportedVisibility");
            }
        }

        /// <summary>
        ///     Gets or sets <see cref="selectedImportFilePath" />.
        /// </summary>
        public string SelectedImportFilePath
        {
            get
            {
                return this.selectedImportFilePath;
            }

            set
            {
                this.selectedImportFilePath = value;
                this.OnPropertyChanged("SelectedImportFilePath");
            }
        }

        /// <summary>
        ///     Gets the parameters imported visibility.
        /// </summary>
        public Visibility ParametersImportedVisibility
        {
            get
            {
                return this.ImportFileSucceeded ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Imports the parameters.
        /// </summary>
        public void ImportParameters()
        {
            // The importer may replace the list through the ref argument, which is why parameters
            // is a field and not read-only.
            IImportParameters myImporter = new ParameterImporter(null);
            // Going through the property setter ensures a failure also clears the parameters and
            // updates the visibility.
            this.ImportFileSucceeded = myImporter.ImportParameterListFile(this.SelectedImportFilePath, ref this.parameters);

            if (this.ImportFileSucceeded)
            {
                this.OnRequestMessageBox(new RequestMessageBoxEventArgs(MainWindow.ImportSucceeded, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk));
            }
            else
            {
                this.OnRequestMessageBox(new RequestMessageBoxEventArgs(MainWindow.ImportFailed, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error));
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public override string Error
        {
            get
            {
                // Returning null reports no object-level error; per-property errors still come
                // from GetErrors.
                return null;
            }
        }

        #endregion
    }
}
