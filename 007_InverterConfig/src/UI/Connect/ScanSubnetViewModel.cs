using System.Collections.Generic;
using System.Net.NetworkInformation;
using Business.InverterScan;
using InverterConfig.Helpers;
using InverterConfig.Properties;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Viewmodel for entering the network address and subnet mask
    /// of the subnet to scan
    /// </summary>
    public class ScanSubnetViewModel: ScanViewModelBase
    {
        private NetworkService networkService;

        /// <summary>
        /// Viewmodel for entering the network address and subnet mask
        /// of the subnet to scan
        /// </summary>
        public ScanSubnetViewModel()
        {
            this.networkService = new NetworkService();
            // Each field is seeded from its own stored history, which SaveSettings writes back.
            NetworkAddress = new HistoryIpViewModel(Settings.Default.NetworkAddressHistory);
            SubnetMask = new HistoryIpViewModel(Settings.Default.SubnetMaskHistory);
        }

        /// <inheritdoc />
        public HistoryIpViewModel NetworkAddress { get; set; }

        /// <inheritdoc />
        public HistoryIpViewModel SubnetMask { get; set; }

        /// <inheritdoc />
		public override List<IPAddressRange> GetScanRanges()
		{
            // Builds a single range from the typed address and mask; Check() only ensures both are
            // non-empty, not that they parse.
            var range = networkService.GetRangeOfSubnet(NetworkAddress.IpAddress, SubnetMask.IpAddress);
			return new List<IPAddressRange> {range };

		}

        /// <inheritdoc />
        public override void SaveSettings()
        {
            //Stores the network address and subnet mask text boxes in memory for later use.
            NetworkAddress.MemorizeCommand.Execute(null);
            // Memorizing must come first so the current text is part of the history collections
            // saved below.
            SubnetMask.MemorizeCommand.Execute(null);

            Settings.Default.NetworkAddressHistory = NetworkAddress.GetHistoryAsStringCollection();
            Settings.Default.SubnetMaskHistory = SubnetMask.GetHistoryAsStringCollection() ;
            // The port from the base view model is saved together with the history and shared with
            // the other connection screens.
            Settings.Default.TcpPort = Port;
            Settings.Default.Save();
        }
        
        /// <summary>
        /// Check if the UI state is ok for requesting a scan.
        /// </summary>
        /// <returns>True if start of scan is allowed, false if not</returns>
        public override bool Check()
        {
            // A missing view model and an empty text block the scan in the same way.
            if (NetworkAddress == null || string.IsNullOrEmpty(NetworkAddress.IpAddress))
            {
                return false;
            }
            if (SubnetMask == null || string.IsNullOrEmpty(SubnetMask.IpAddress))
            {
                return false;
            }
            return true;
        }
    }
}
