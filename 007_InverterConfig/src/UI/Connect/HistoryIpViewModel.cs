/*
 * Keeps a most-recent-first list of IP addresses for an address box, limited to MaxItems entries
 * (5 by default). It is filled from a StringCollection and starts with its first entry as the
 * current address. MemorizeCommand puts the current address at the top, and
 * GetHistoryAsStringCollection hands the list back in the same order for storing.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using InverterConfig.Helpers;

namespace InverterConfig.UI.Connect
{
    public class HistoryIpViewModel : ViewModelBase
    {
        const int DefaultHistoryLength = 5;

        string ipAddress;
        int maxItems = DefaultHistoryLength;
        ObservableCollection<string> ipHistory;

        ICommand memorizeCommand;

        public HistoryIpViewModel(StringCollection ips)
        {
            InitHistory(ips);
            var lastIp = IpHistory.FirstOrDefault();
            // An empty or null history leaves IpAddress empty rather than null.
            IpAddress = lastIp ?? string.Empty;
        }

        public string IpAddress
        {
            get { return ipAddress; }
            set
            {
                ipAddress = value;
                RaisePropertyChanged("IpAddress");
            }
        }

        public ObservableCollection<string> IpHistory
        {
            get { return ipHistory; }
            set
            {
                ipHistory = value;
                RaisePropertyChanged("IpHistory");
            }
        }

        public int MaxItems
        {
            get { return maxItems; }
            set
            {
                maxItems = value;
                RaisePropertyChanged("MaxItems");
            }
        }

        public ICommand MemorizeCommand
        {
            get
            {
                if (memorizeCommand == null)
                {
                    memorizeCommand = new RelayCommand(MemorizeCurrentItem);
                }
                return memorizeCommand;
            }
        }

        /// <summary>
        /// Blank addresses are ignored, and a known address moves to the top. A new address first
        /// trims the oldest entries until one slot is free, then goes in at index 0. With MaxItems
        /// 5 and five entries, the last entry is dropped and the new address makes five again.
        /// </summary>
        private void MemorizeCurrentItem(object arg)
        {
            if (!string.IsNullOrWhiteSpace(IpAddress))             
            {
                if (!IpHistory.Contains(IpAddress))
                {
                    if (IpHistory.Count >=MaxItems)
                    {
                        while (IpHistory.Count >= MaxItems)
                            IpHistory.RemoveAt(IpHistory.Count - 1);
                    }

                    IpHistory.Insert(0, IpAddress);
                }
                else
                {
                    IpHistory.Remove(IpAddress);
                    IpHistory.Insert(0, IpAddress);
                }
            }
        }

        private void InitHistory(StringCollection ips)
        {
            IpHistory = new ObservableCollection<string>();
            // A null collection yields an empty history.
            if (ips != null)
            {
                foreach (var ip in ips)
                {
                    IpHistory.Add(ip);
                }
            }
        }

        public StringCollection GetHistoryAsStringCollection()
        {
            StringCollection stringCollection = new StringCollection();
            // Copies the entries in list order, most recent first.
            stringCollection.AddRange(IpHistory.ToArray());
            return stringCollection;
        }
    }
}
