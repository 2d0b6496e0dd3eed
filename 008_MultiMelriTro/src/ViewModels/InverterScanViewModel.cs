namespace MultiMelriTro.ViewModels
{
    using System;

    using Connect;

    using Helpers;

    using Properties;

    using Resources;

    /// <summary>
    ///     Handles the interaction '...' between the logic and the view of the auto scan
    ///     window. M: UserInteractions V: InverterScanView VM: InverterScanViewModel
    /// </summary>
    public class InverterScanViewModel : ScanViewModelBase
    {
        #region Fields

        /// <summary>
        ///     is valid start IP adress.
        /// </summary>
        private bool isValidStartIpAdress;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InverterScanViewModel"/> class.
        /// </summary>
        public InverterScanViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InverterScanViewModel"/> class.
        /// </summary>
        /// <param name="scanManager">The scan manager.</param>
        public InverterScanViewModel(ScanManager scanManager)
            : base(scanManager)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether [start ip control has errors].
        /// </summary>
        /// <value><c>true</c> if [start ip control has errors]; otherwise, <c>false</c>.</value>
        public bool StartIpControlHasErrors { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [end ip control has errors].
        /// </summary>
        /// <value><c>true</c> if [end ip control has errors]; otherwise, <c>false</c>.</value>
        public bool EndIpControlHasErrors { get; set; }

        /// <summary>
        ///     Gets or sets the start ip.
        /// </summary>
        /// <value>The start ip.</value>
        public HistoryIpViewModel StartIp { get; set; }

        /// <summary>
        ///     Gets or sets the end ip.
        /// </summary>
        /// <value>The end ip.</value>
        public HistoryIpViewModel EndIp { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is valid start ip adress.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is valid start ip adress; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidStartIpAdress
        {
            get
            {
                return this.isValidStartIpAdress;
            }

            set
            {
                this.isValidStartIpAdress = value;
                this.OnPropertyChanged("IsValidStartIpAdress");
            }
        }

        #endregion

        #region Public Methods and Operators

        public override void InitializeViewModel()
        {
            this.StartIp = new HistoryIpViewModel("StartIpHistory");
            this.EndIp = new HistoryIpViewModel("EndIpHistory");

            // The range scan keeps its own port setting, separate from the one used by the
            // add-inverter window.
            this.selectedPort = Settings.Default.ScanInvertersPort;

            this.StartIpControlHasErrors = false;
            this.EndIpControlHasErrors = false;
        }

        /// <summary>
        ///     Validates the inputs for the scan region.
        /// </summary>
        /// <returns>System.String.</returns>
        protected override string ValidateControls()
        {
            // Control errors are checked before emptiness, and emptiness before ordering, so
            // IsGreaterThan only ever receives non-blank addresses.
            if (this.StartIpControlHasErrors || this.EndIpControlHasErrors)
            {
                return Messages.IPErrorsMessage;
            }

            if (string.IsNullOrWhiteSpace(this.StartIp.IpAddress) || string.IsNullOrWhiteSpace(this.EndIp.IpAddress))
            {
                return Messages.IpEmptyMessage;
            }

            // A start address above the end address is rejected; equal addresses are allowed and
            // scan a single host.
            if (InverterConnectionManager.IsGreaterThan(this.StartIp.IpAddress, this.EndIp.IpAddress))
            {
                return Messages.IpRangeInvalid;
            }
            
            return string.Empty;
        }

        protected override void MemorizeIpAddresses()
        {
            // Each end of the range keeps its own independent history.
            this.StartIp.MemorizeCommand.Execute(null);
            this.EndIp.MemorizeCommand.Execute(null);
        }

        protected override void SaveIpAddresses()
        {
            this.StartIp.SaveHistoryCommand.Execute(null);
            this.EndIp.SaveHistoryCommand.Execute(null);
        }

        protected override void SaveLastPort()
        {
            Settings.Default.ScanInvertersPort = this.SelectedPort;
            Settings.Default.Save();
        }

        protected override void OnScanIpRangeRequested()
        {
            this.scanManager.ScanRange(this.StartIp.IpAddress, this.EndIp.IpAddress, this.SelectedPort);
        }

        #endregion
    }
}
