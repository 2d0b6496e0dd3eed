namespace MultiMelriTro.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using Connect;

    using Constants;

    using EventArguments;

    using Helpers;

    using Properties;

    using Resources;

    /// <summary>
    ///     Handles the interaction '...' between the logic and the view of the 'Add Inverter'
    ///     window. M: UserInteractions V: AddInverterView VM: AddInverterViewModel
    /// </summary>
    public class AddInverterViewModel : ScanViewModelBase
    {
        #region Fields

        /// <summary>
        ///     The history text box items.
        /// </summary>
        private List<string> historyTextBoxItems;

        /// <summary>
        ///     url address.
        /// </summary>
        private string urlAddress;

        /// <summary>
        ///     Set the default value of <see cref="UseIpAddress" /> property.
        /// </summary>
        private bool useIpAddress = true;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddInverterViewModel"/> class.
        /// </summary>
        public AddInverterViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddInverterViewModel" /> class.
        /// </summary>
        /// <param name="scanManager">The scan manager.</param>
        public AddInverterViewModel(ScanManager scanManager)
            : base(scanManager)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets <see cref="historyTextBoxItems" />.
        /// </summary>
        public List<string> HistoryTextBoxItems
        {
            get
            {
                return this.historyTextBoxItems;
            }

            set
            {
                this.historyTextBoxItems = value;
                this.OnPropertyChanged("HistoryTextBoxItems");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [ip control has errors].
        /// </summary>
        /// <value><c>true</c> if [ip control has errors]; otherwise, <c>false</c>.</value>
        public bool IpControlHasErrors { get; set; }

        /// <summary>
        ///     Gets a value indicating whether use ip address.
        ///     Set by user.
        /// </summary>
        public bool UseIpAddress
        {
            get
            {
                return this.useIpAddress;
            }

            set
            {
                this.useIpAddress = value;
                this.OnPropertyChanged("UseIpAddress");
            }
        }

        /// <summary>
        ///     Gets or sets the URL address.
        /// </summary>
        /// <value>The URL address.</value>
        public string UrlAddress
        {
            get
            {
                return this.urlAddress;
            }

            set
            {
                this.urlAddress = value;
                this.OnPropertyChanged("UrlAddress");
                // Forces WPF to re-query command CanExecute so buttons bound to commands refresh
                // as soon as the URL text changes, not on the next input event.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        ///     Gets or sets the ip view model.
        /// </summary>
        /// <value>The ip view model.</value>
        public HistoryIpViewModel IpViewModel { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Builds fresh state from saved settings each time the window is opened; the port is
        /// written to the field directly, so no change notification is raised for it here.
        /// </summary>
        public override void InitializeViewModel()
        {
            this.IpViewModel = new HistoryIpViewModel("AddInverterIpHistory");
            this.selectedPort = Settings.Default.ScanPort;
            // The stored setting records URL mode, so IP mode is its inverse; this must stay the
            // mirror of the write in SaveLastPort.
            this.UseIpAddress = !Settings.Default.UseUrl;
            this.IpControlHasErrors = false;

            // History text
            this.HistoryTextBoxItems = HistoryTextBoxHelper.GetHistoryTextBoxItems();
            // Preselects the most recent URL; FirstOrDefault gives null when the history is empty,
            // leaving the box blank.
            this.UrlAddress = this.HistoryTextBoxItems.FirstOrDefault();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Validates the controls.
        /// </summary>
        /// <returns>System.String.</returns>
        protected override string ValidateControls()
        {
            // Only the active input mode is validated, so a bad IP is ignored in URL mode and an
            // empty URL is ignored in IP mode. An empty string means the inputs are valid.
            if (this.UseIpAddress)
            {
                if (this.IpControlHasErrors)
                {
                    return Messages.IPErrorsMessage;
                }

                if (string.IsNullOrWhiteSpace(this.IpViewModel.IpAddress))
                {
                    return Messages.IpEmptyMessage;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(this.UrlAddress))
                {
                    return Messages.URLEmptyMessage;
                }
            }

            return string.Empty;
        }

        protected override void MemorizeIpAddresses()
        {
            this.IpViewModel.MemorizeCommand.Execute(null);
        }

        protected override void SaveIpAddresses()
        {
            this.IpViewModel.SaveHistoryCommand.Execute(null);
        }

        protected override void SaveLastPort()
        {
            // The cast truncates silently if SelectedPort is outside 0 to 65535, so the stored
            // port may differ from the entered one.
            Settings.Default.ScanPort = this.SelectedPort;
            Settings.Default.UseUrl = !this.UseIpAddress;
            Settings.Default.Save();
        }

        /// <summary>
        /// A single IP is scanned as a range whose start and end are the same address. In URL mode
        /// the URL joins the history only after the scan has been started.
        /// </summary>
        protected override void OnScanIpRangeRequested()
        {
            if (this.UseIpAddress)
            {
                // Add inverter ip address
                this.scanManager.ScanRange(this.IpViewModel.IpAddress, this.IpViewModel.IpAddress, this.SelectedPort);
            }
            else
            {
                // Add inverter using url
                this.scanManager.ScanUrl(this.UrlAddress, this.SelectedPort);
                HistoryTextBoxHelper.AddUrlAddressToHistory(this.UrlAddress);
            }
        }

        #endregion
    }
}
