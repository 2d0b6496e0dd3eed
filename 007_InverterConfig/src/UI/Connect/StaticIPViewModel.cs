using Business;
using Business.Entities;
using Business.Managers;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;


namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Viewmodel for connecting to an inverter using ComPort or Ethernet
    /// </summary>
    public class StaticIPViewModel: InverterConfigViewModelBase
    {
        /// <summary>
        /// Placeholder shown when no address is stored; it passes the non-empty checks like any
        /// other text.
        /// </summary>
        private const String EmptyIPAddress = "0.0.0.0";
        /// <summary>
        /// Turns on the COM port required error only after OK is pressed, so it does not show on a
        /// fresh form.
        /// </summary>
        private bool OkButtonPressed;

        /// <summary>
        /// Viewmodel for connecting to an inverter using ComPort or Ethernet
        /// </summary>
        /// <param name="connection">The connection to use</param>
        public StaticIPViewModel(Connection connection)
            : base(connection)
        {
            ShowScanResults = false;
            IPAddress = EmptyIPAddress;
            // Reads stored settings after the IP default is set, so a stored IPv4 address replaces
            // the placeholder.
            ReadParameters();
        }

        private bool showScanResults;

		/// <summary>
		///  Show the data binding in the Grid with results of the scan range
		/// </summary>
		public bool ShowScanResults
		{
			get { return this.showScanResults; }
			set
			{
				this.showScanResults = value;
				this.RaisePropertyChanged("ShowScanResults");
			}
		}

		private ICommand connectCommand;

        /// <summary>
        /// The command of establish the connection
        /// </summary>
        public ICommand ConnectCommand
        {
            get
            {
                return this.connectCommand ??
                (this.connectCommand = new RelayCommand(param => this.ExecuteConnect()));
            }
        }

        /// <summary>
        /// True if Uss on the view is valid, false if not
        /// </summary>
        public bool ValidUss { get; set; }

        /// <summary>
        /// True if Tcp on the view is valid, false if not
        /// </summary>
        public bool ValidTcp { get; set; }

        /// <summary>
        /// Observable collection of ComPort. Will be updated when a com port 
        /// is added or removed
        /// </summary>
        public ObservableCollection<ComPortInfo> ComPorts
        {
            get
            {
                // Builds a new collection on every get, so the port list is current but each
                // binding read enumerates the ports again.
                return new ObservableCollection<ComPortInfo>(Business.Managers.ComPortManager.GetComPortsInfo());
            }
        }

        private ComPortInfo selectedComPort;

		/// <summary>
		/// The currently selected COM port
		/// </summary>
		public ComPortInfo SelectedComPort
		{
			get { return this.selectedComPort; }
			set
			{
				this.selectedComPort = value;
				this.RaisePropertyChanged("SelectedComPort");
			}
		}

		private string hostName;

		/// <summary>
		/// The name of the host (IP address or host name)
		/// </summary>
		public string HostName
		{
			get { return this.hostName;}
			set
			{
				this.hostName = value;
				this.RaisePropertyChanged("HostName");
			}
		}

		private string ipAddress;

		/// <summary>
		/// The IP address as a string
		/// </summary>
		public string IPAddress
		{
			get { return this.ipAddress; }
			set
			{
				this.ipAddress = value;
				this.RaisePropertyChanged("IPAddress");
			}
		}

		private ushort tcpPort;

		/// <summary>
		/// The TCP port at the host
		/// </summary>
		public ushort TcpPort
		{
			get { return this.tcpPort; }
			set
			{
				this.tcpPort = value;
				this.RaisePropertyChanged("TcpPort");
			}
		}

		private byte ussAddress;

		/// <summary>
		/// The USS bus address
		/// </summary>
		public byte UssAddress
		{
			get { return this.ussAddress; }
			set
			{
				this.ussAddress = value;
				this.RaisePropertyChanged("UssAddress");
			}
		}

		private bool useCom;

		/// <summary>
		/// true if we should use COM
		/// </summary>
		public bool UseCom
		{
			get { return this.useCom; }
			set
			{
				this.useCom = value;
				this.RaisePropertyChanged("UseCom");
			}
		}

		private bool useEthernet;

		/// <summary>
		/// true if we should use ethernet
		/// </summary>
		public bool UseEthernet
		{
			get { return this.useEthernet; }
			set
			{
				this.useEthernet = value;
				this.RaisePropertyChanged("UseEthernet");
			}
		}

		private bool hostNameChecked;

		/// <summary>
		/// True if HostName should be used instead of IP address
		/// </summary>
		public bool HostNameChecked
		{
			get { return this.hostNameChecked; }
			set
			{
				this.hostNameChecked = value;
				this.RaisePropertyChanged("HostNameChecked");
			}
		}

		private bool addressChecked;

		/// <summary>
		/// True if IP address should be used instead of HostName
		/// </summary>
		public bool AddressChecked
		{
			get { return this.addressChecked; }
			set
			{
				this.addressChecked = value;
				this.RaisePropertyChanged("AddressChecked");
			}
		}

		#region IDataErrorInfo Members 


		/// <summary>
		/// Method for checking errors on individual columns (optional).
		/// </summary>
		public override string this[string columnName]
        {
            get
            {
                
                // The hostname is required only in Ethernet and hostname mode; null counts as
                // valid here, only an empty string is an error.
                if (columnName == "HostName" && this.HostNameChecked && this.UseEthernet && HostName == string.Empty)
                    return Messages.HostnameRequiredMessageText;
                // The COM port error appears only after OK, while COM is selected and no port is
                // chosen.
                if (columnName == "SelectedComPort" && this.UseCom && OkButtonPressed && this.SelectedComPort == null)
                    return Messages.ComPortRequiredMessageText;
                return null;

            }
        }
        #endregion

        /// <summary>
        /// Read the settings from persistent storage
        /// </summary>
        public void ReadParameters()
        {
            try
            {
                this.UseEthernet = Settings.Default.UseEthernet;
                // COM and Ethernet are stored as one flag, so exactly one mode is active after
                // loading.
                this.UseCom = !this.UseEthernet;
                try
                {
                    this.TcpPort = Settings.Default.TcpPort;
                }
                catch (System.NullReferenceException)
                {
                    // A missing stored port leaves TcpPort at 0 and is only logged.
                    Log.Info("TcpPort can be un-initialized, which will cause a null reference exception when reading the settings. This is not a critical exception as the TCPPort mustn't necessarily have default values.");
                }
                // Compares with the stored name in upper case; if that port no longer exists the
                // selection stays null.
                this.SelectedComPort = this.ComPorts.FirstOrDefault(comPort => comPort.Port == Settings.Default.ComPort.ToUpper());
                UssAddress = Settings.Default.UssAddress;
                string history = Settings.Default.HostName;
                if (string.IsNullOrWhiteSpace(history))
                {
                    this.AddressChecked = true;
                }
                else
                {
                    // The single stored HostName value holds either an IPv4 address or a host
                    // name; the format decides which radio button is checked.
                    if (IPManager.IsIPv4(history))
                    {
                        IPAddress = history;
                        
                        AddressChecked = true;
                    }
                    else
                    {
                        this.HostName = history;
                        this.HostNameChecked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(Messages.InitSettingsException,ex);
                // If loading fails, IP address mode is chosen so the form still has a usable mode.
                this.AddressChecked = true;
            }
        }

        /// <summary>
        /// Executes the command for connecting by clicking Ok button
        /// </summary>
        private void ExecuteConnect()
        {          
            // Connect is ignored while the USS or TCP control shows a binding error.
            if (this.ValidTcp && this.ValidUss)
            {
                new CommandLineHelper().ParseCommandLineParameters();
                //Used to check after Ok button has been clicked
                //To be used with errors on the bindings (for COM port and Host Name)
                OkButtonPressed = true;
                // Settings are applied and saved before the COM port and hostname checks, so
                // incomplete input is still saved.
                this.SetConnectionSettings();
                this.SaveSettings();
                this.ValidateInputsAndRequestConnect();
            }
        }

        private void ValidateInputsAndRequestConnect()
        {
            //COM port checked but no COM port is selected
            if (this.UseCom && this.SelectedComPort == null)
            {
                // Reset so the COM port error clears again once the user changes the form.
                OkButtonPressed = false;
                return;
            }
            //Ethernet is checked for usage, but no Host Name given
            if (this.UseEthernet && this.HostNameChecked && string.IsNullOrWhiteSpace(HostName))
            {
                OkButtonPressed = false;
                return;
            }
            // Connects only when the mode in use has its address or port given.
            this.requestService.LaunchRequest("DoConnect");
        }

        private void SetConnectionSettings()
        {
            this.Connection.CompanyName = AssemblyInformation.CompanyName;
            this.Connection.UseCom = this.UseCom;
            this.Connection.ComPort = this.SelectedComPort != null ? this.SelectedComPort.Port : null;
            this.Connection.UssAddress = this.UssAddress;
            // The hostname and the IP address go into the same IPAddress field of the connection.
            this.Connection.IPAddress = this.HostNameChecked ? this.HostName : this.IPAddress;
            this.Connection.TcpPort = this.TcpPort;
        }

        /// <summary>
        /// Save the settings to persistent storage
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.HostName = this.AddressChecked ? this.IPAddress : this.HostName;
            // Keeps the earlier stored port when none is selected, so a temporarily missing port
            // is not forgotten.
            Settings.Default.ComPort = this.SelectedComPort != null ? this.SelectedComPort.Port : Settings.Default.ComPort ;
            Settings.Default.TcpPort = this.TcpPort;
            Settings.Default.UssAddress = this.UssAddress;
            Settings.Default.UseEthernet = this.UseEthernet;

            try
            {
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // A failed save is logged and the connect request still goes ahead.
                Log.Error("Unable to save configuration", ex);
            }
        }
    }
}
