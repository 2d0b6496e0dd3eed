using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Business.InverterScan;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using Business;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Viewmodel for selecting a network interface to scan
    /// </summary>
    public class ScanNetworkInterfaceViewModel: ScanViewModelBase
    {
        private NetworkService networkService;
        private NetworkInterface selectedInterface;

        /// <summary>
        /// Viewmodel for selecting a network interface to scan
        /// </summary>
        public ScanNetworkInterfaceViewModel()
        {
            this.networkService = new NetworkService();
            // Only interfaces the service reports as operational are offered, so a remembered
            // adapter that is now down is not preselected.
            NetworkInterfaces = this.networkService.GetOperationalInterfaces();
            var defaultInterface = Settings.Default.SelectedNIC;
            if (!string.IsNullOrWhiteSpace(defaultInterface))
            {
                // Matches by adapter name; if no operational adapter has the saved name, the
                // selection stays null and Check() blocks the scan.
                SelectedInterface = NetworkInterfaces.FirstOrDefault(n => n.Name == defaultInterface);
            }
        }

		/// <summary>
		/// The network interfaces on this host
		/// </summary>
		public IList<NetworkInterface> NetworkInterfaces { get; set; }

		/// <summary>
		/// The currently selected network interface
		/// </summary>
		public NetworkInterface SelectedInterface
		{
			get { return this.selectedInterface; }
			set
			{
				this.selectedInterface = value;
				this.RaisePropertyChanged("SelectedInterface");
			}
		}

        /// <summary>
        /// Calculate the ranges of IP addresses that should be scanned
        /// based on the netmask and IP address of the network interface
        /// </summary>
		public override List<IPAddressRange> GetScanRanges()
		{
            var adresses = networkService.GetUnicastAddressInformation(SelectedInterface);
            // One range per unicast address on the adapter, each derived from that address and its
            // IPv4 mask, so an adapter with two addresses yields two ranges.
            var ranges = adresses.Select(adr=>networkService.GetRangeOfSubnet(adr.Address.ToString(), adr.IPv4Mask.ToString())).ToList();                 
            return ranges;
		}

        /// <summary>
        /// Save current settings (used next scan) to to persistent storage
        /// </summary>
        public override void SaveSettings()
        {
            if (SelectedInterface != null)
            {
                // Only the adapter name is stored, and the constructor matches on that same name
                // to restore the selection.
                Settings.Default.SelectedNIC = SelectedInterface.Name;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Check if the UI state is ok for requesting a scan.
        /// </summary>
        /// <returns>True if start of scan is allowed, false if not</returns>
        public override bool Check()
        {
            // A null selection or an adapter with an empty name cannot start a scan.
            return SelectedInterface != null && !string.IsNullOrEmpty(SelectedInterface.Name);
        }
    }
}
