using System.Collections.Generic;
using Business.InverterScan;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using System.Linq;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// Viewmodel for entering the IP address range to scan
    /// </summary>
    public class ScanRangeViewModel: ScanViewModelBase
    {
        /// <summary>
        /// Viewmodel for entering the IP address range to scan
        /// </summary>
        public ScanRangeViewModel()
        {
            // Start and end fields keep separate histories so each dropdown offers only its own
            // earlier values.
            StartIP = new HistoryIpViewModel(Settings.Default.StartIPHistory);
            EndIP = new HistoryIpViewModel(Settings.Default.EndIPHistory);
        }

        /// <inheritdoc />
        public HistoryIpViewModel StartIP { get; set; }

        /// <inheritdoc />
        public HistoryIpViewModel EndIP { get; set; }
        
        /// <inheritdoc />
        public override void SaveSettings()
        {
            //Stores the start and end IP address text boxes in memory for later use.
            StartIP.MemorizeCommand.Execute(null);
            // Memorize before reading the histories so the values just entered are persisted.
            EndIP.MemorizeCommand.Execute(null);

            Settings.Default.StartIPHistory = StartIP.GetHistoryAsStringCollection();
            Settings.Default.EndIPHistory = EndIP.GetHistoryAsStringCollection();
            Settings.Default.TcpPort = Port;
            Settings.Default.Save();
        }

        /// <inheritdoc />
		public override List<IPAddressRange> GetScanRanges()
		{
            // Start and end are passed through as typed; their order and format are not checked
            // here.
            return new List<IPAddressRange>() { new IPAddressRange() { Start = StartIP.IpAddress, End = EndIP.IpAddress } };
		}

        /// <inheritdoc />
        public override bool Check()
        {
            // Reuses GetScanRanges so the check covers exactly what would be scanned: both ends
            // must be non-empty.
            return this.GetScanRanges().All(range =>! (string.IsNullOrEmpty(range.Start) || string.IsNullOrEmpty(range.End)));
        }
    }
}
