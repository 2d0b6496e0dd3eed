/*
 * Base for the scan tabs of the connect window. It holds the TCP port, preset from settings, and a
 * ShowScanResults flag. It also declares what ConnectWindowViewModel.ScanExecute uses: Check
 * validates input before a scan, SaveSettings stores it, and GetScanRanges yields the address
 * ranges, which are scanned one after another.
 */
using System.Collections.Generic;
using Business.InverterScan;
using InverterConfig.Properties;

namespace InverterConfig.UI.Connect
{
    public abstract class ScanViewModelBase : InverterConfigViewModelBase
    {
        ushort port;
        bool showScanResults;

        public ScanViewModelBase()
        {
            Port = Settings.Default.TcpPort;
            ShowScanResults = true;
        }

        public ushort Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
                RaisePropertyChanged("Port");
            }
        }

        public bool ShowScanResults
        {
            get
            {
                return showScanResults;
            }
            set
            {
                showScanResults = value;
                RaisePropertyChanged("ShowScanResults");
            }
        }

        public abstract List<IPAddressRange> GetScanRanges();
        public abstract void SaveSettings();
        public abstract bool Check();
    }
}
