using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business.Entities;
using Business.Managers;
using InverterConfig.Helpers;
using Business;
using log4net;
using InverterConfig.Properties;
using EventArgs = System.EventArgs;
using Action = System.Action;
using Business.Enums;
using System.Windows.Media;

namespace InverterConfig.ViewModels
{
    public class ConnectWindowViewModel : ReadingViewModel
    {
        #region properties
        /// <summary>
        /// Set to true by the first accepted connect and never reset in this class; until then a
        /// missing COM port is not reported as an error.
        /// </summary>
        public bool OkButtonPressed = false;
        /// <summary>
        /// Neither flag is set in this class, and ExecuteConnect does nothing until both are true.
        /// </summary>
        public bool ValidUss { get; set; }
        public bool ValidTcp { get; set; }
        #endregion

        #region fields
        private ICommand cancelCommand;
        private ICommand connectCommand;
        private ImageSource taskbarOverlay;
        private string title;
        private ComPortInfo selectedComPort;
        private string hostName;
        private string ipAddress;
        private ushort tcpPort;
        private byte ussAddress;
        private bool useCom;
        private bool useEthernet;
        /// <summary>
        /// HostNameChecked and AddressChecked choose how the host is entered; ReadParameters sets
        /// one of them to true, but their setters do not clear each other.
        /// </summary>
        private bool hostNameChecked;
        private bool addressChecked;
        private const string EmptyIPAddress = "0.0.0.0";
        #endregion

        #region constructors
        public ConnectWindowViewModel(Connection connection) : base(connection)
        {
            IPAddress = EmptyIPAddress;
            ReadParameters();
        }
        #endregion

        #region parameters

        public override ICommand CancelCommand
        {
            get { return cancelCommand ??
                         (cancelCommand = new RelayCommand(param => OnCancel())); }
        }

        public ICommand ConnectCommand
        {
            get { return connectCommand ??
                         (connectCommand = new RelayCommand(param => ExecuteConnect())); }
        }
        #endregion

        #region properties
        public ImageSource TaskbarOverlay
        {
            get { return taskbarOverlay; }
            set
            {
                taskbarOverlay = value;
                RaisePropertyChanged("TaskbarOverlay");
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        public ObservableCollection<ComPortInfo> ComPorts
        {
            get
            {
                // Queries the port manager and builds a new collection on every read, so each
                // access lists the ports present at that moment.
                return new ObservableCollection<ComPortInfo>(ComPortManager.GetComPortsInfo());
            }
        }

        public ComPortInfo SelectedComPort
        {
            get { return selectedComPort; }
            set
            {
                selectedComPort = value;
                RaisePropertyChanged("SelectedComPort");
            }
        }

        public string HostName
        {
            get { return hostName; }
            set
            {
                hostName = value;
                RaisePropertyChanged("HostName");
            }
        }

        public string IPAddress
        {
            get { return ipAddress; }
            set
            {
                ipAddress = value;
                RaisePropertyChanged("IPAddress");
            }
        }

        public ushort TcpPort
        {
            get { return tcpPort; }
            set
            {
                tcpPort = value;
                RaisePropertyChanged("TcpPort");
            }
        }

        public byte UssAddress
        {
            get { return ussAddress; }
            set
            {
                ussAddress = value;
                RaisePropertyChanged("UssAddress");
            }
        }

        public bool UseCom
        {
            get { return useCom; }
            set
            {
                useCom = value;
                RaisePropertyChanged("UseCom");
            }
        }

        public bool UseEthernet
        {
            get { return useEthernet; }
            set
            {
                useEthernet = value;
                RaisePropertyChanged("UseEthernet");
            }
        }

        public bool HostNameChecked
        {
            get { return hostNameChecked; }
            set
            {
                hostNameChecked = value;
                RaisePropertyChanged("HostNameChecked");
            }
        }

        public bool AddressChecked
        {
            get { return addressChecked; }
            set
            {
                addressChecked = value;
                RaisePropertyChanged("AddressChecked");
            }
        }
        #endregion

        #region events
        public event ViewEvent Connect;
        public event ViewEvent Cancel;

        /// <summary>
        /// Add binding capability.
        /// </summary>
        public override string this[string columnName]
        {
            // Returns an error text for a bound property, or null when it is valid. A host name is
            // required only in host name mode over Ethernet, and only an exact empty string fails,
            // so a null host name passes. A COM port is required only for a COM connection after
            // OK was pressed.
            get
            {
                if (columnName == "HostName")
                {
                    if (HostNameChecked && UseEthernet && HostName == string.Empty)
                    {
                        return Resources.Messages.HostnameRequiredMessageText;
                    }
                }
                if (columnName == "SelectedComPort")
                {
                    if (UseCom && OkButtonPressed && SelectedComPort == null)
                    {
                        return Resources.Messages.ComPortRequiredMessageText;
                    }
                }
                return null;
            }
        }
        #endregion

        #region methods
        public void ReadParameters()
        {
            try
            {
                #region window parameters
                Title = AssemblyInformation.ProductName;
                #endregion

                #region read settings
                UseEthernet = Settings.Default.UseEthernet;
                // After loading, the two transport flags are always opposite.
                UseCom = !UseEthernet;                
                try
                {
                    TcpPort = Settings.Default.TcpPort;
                }
                catch (System.NullReferenceException e) {
                    // TcpPort might be un-initialized, so a reading will cause
                    // a null reference exception. Since the TcpPort mustn't
                    // necessarily have default values, the exception can be caught.
                    ef.Info("TcpPort can be un-initialized, which will cause a null reference exception when reading the settings. This is not a critical exception as the TCPPort mustn't necessarily have default values.");
                }

                // The saved port is upper-cased before the exact comparison, and no match leaves
                // the selection null; a null saved port throws here, and the outer catch then
                // skips the reads that follow.
                SelectedComPort = ComPorts.FirstOrDefault(comPort => comPort.Port == Settings.Default.ComPort.ToUpper());
                UssAddress = Settings.Default.UssAddress;
                var ipAddress = Settings.Default.HostName;
                if (string.IsNullOrWhiteSpace(ipAddress))
                {
                    AddressChecked = true;
                }
                else if (IPManager.IsIPv4(ipAddress))
                {
                    IPAddress = ipAddress;
                    AddressChecked = true;
                }
                else
                {
                    HostName = ipAddress;
                    HostNameChecked = true;
                }
                #endregion
            }
            catch (System.Exception e)
            {
                // Any failure falls back to address mode, and settings after the failing line keep
                // their defaults.
                ef.Error(Resources.Messages.InitSettingsException, e);
                AddressChecked = true;
            }
        }

        protected void OnConnect()
        {
            // Raised only when a handler is attached; each raise gets a new EventArgs.
            if (Connect != null)
            {
                Connect(this, new EventArgs());
            }
        }

        protected void OnCancel()
        {
            if (Cancel != null)
            {
                Cancel(this, new EventArgs());
            }
        }

        private void ExecuteConnect()
        {
            // While either flag is false the command does nothing and gives no feedback.
            if (ValidTcp && ValidUss)
            {
                var commandLineParameters = new CommandLineHelper();
                commandLineParameters.ParseCommandLineParameters();
                // Set before raising Connect so that the COM port check in the indexer applies
                // from now on.
                OkButtonPressed = true;
                // Handlers of Connect run before SetConnectionSettings, so they still see the
                // previous Connection values.
                OnConnect();
                SetConnectionSettings();
                SaveSettings();
            }
        }

        private void SetConnectionSettings()
        {
            Connection.CompanyName = AssemblyInformation.CompanyName;
            Connection.UseCom = UseCom;
            // Without a selected port, Connection.ComPort is set to null.
            Connection.ComPort = SelectedComPort != null ? SelectedComPort.Port : null;
            Connection.UssAddress = UssAddress;
            // HostNameChecked chooses the host name; otherwise the IP address field is used.
            Connection.IPAddress = HostNameChecked ? HostName : IPAddress;
            Connection.TcpPort = TcpPort;
        }

        private void SaveSettings()
        {
            // Unlike SetConnectionSettings, this uses AddressChecked to choose what to save: the
            // IP address when it is set, otherwise the host name.
            Settings.Default.HostName = AddressChecked ? IPAddress : HostName;
            // Without a selected port, the previously saved port is kept.
            Settings.Default.ComPort = SelectedComPort != null ? SelectedComPort.Port : Settings.Default.ComPort;
            Settings.Default.TcpPort = TcpPort;
            Settings.Default.UssAddress = UssAddress;
            Settings.Default.UseEthernet = UseEthernet;

            try
            {
                // A failed save is only logged; the Connection values set before it stay in place.
                Settings.Default.Save();
            }
            catch (System.Exception e)
            {
                ef.Error("Unable to save configuration", e);
            }
        }
        #endregion
    }
}
