/*
 * Holds the state behind the connect window: a list of connect methods (a static address tab and
 * three scan tabs), the inverters found so far, their filters and sort order, and the commands
 * bound to the window. A scan runs the selected tab's address ranges on a background task through
 * ScanService, whose IpScanned event adds or refreshes records in DetectedInverters.
 * DetectedInvertersView filters and sorts that list for the grid. Known inverters, sort order and
 * the chosen tab are read from Settings at construction and written back by SaveSettings, which
 * the window calls on close. Connecting copies the selected inverter's address into the shared
 * Connection and raises a "DoConnect" request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Business;
using Business.InverterScan;
using Business.Serialization;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using System.Collections.ObjectModel;
using InverterConfig.Resources;

using ConnectWindow_Translation = InverterConfig.Resources.ConnectWindow;

namespace InverterConfig.UI.Connect
{
    public class ConnectWindowViewModel : ReadingViewModel
    {
        /// <summary>
        /// Delay for the serial filter, in milliseconds, as System.Timers.Timer counts its
        /// interval.
        /// </summary>
        const short TIMER_INTERVAL = 300;

        private ScanService scanService;
        private System.Timers.Timer filterTimer;

        IList<InverterScanRecord> detectedInverters;
        bool expanderOpen;
        IList<string> inverterTypes;
        string inverterTypeFilter;
        bool scanRunning;
        ConnectMethod selectedConnectMethod;
        int selectedConnectMethodIndex;
        InverterScanRecord selectedInverter;
        string serialFilter;

        ICommand scanCommand;
        ICommand connectCommand;
        ICommand removeSelectedInverterCommand;
        ICommand clearAllInvertersCommand;
        ICommand filterByTypeCommand;

        public ConnectWindowViewModel(Connection connection)
            : base(connection)
        {
            // One-shot timer (AutoReset false): each SerialFilter change restarts it, so the grid
            // refreshes once typing pauses for 300 ms.
            filterTimer = new System.Timers.Timer(TIMER_INTERVAL);
            filterTimer.AutoReset = false;
            filterTimer.Elapsed += new System.Timers.ElapsedEventHandler(filterTimer_Elapsed);

            scanService = new ScanService();
            scanService.UseUSS = BusinessSettings.Default.UseStandardProtocol;
            scanService.IpScanned += scanService_IpScanned;

            // Loads the known inverters and builds DetectedInvertersView; setters such as
            // InverterTypeFilter call Refresh on that view, so it has to exist first.
            InitDetectedInverters();

            // The saved SelectedConnectMethodIndex refers to positions in this list, so the order
            // of the four Add calls is part of the stored settings: 0 static address, 1 address
            // range, 2 subnet, 3 network interface.
            ConnectMethods = new List<ConnectMethod>();

            ConnectMethods.Add(new ConnectMethod
                {
                    ConnectMethodName = ConnectWindow_Translation.ConnectMethodStatic,
                    Content = new StaticIPViewModel(Connection),
                });

            ConnectMethods.Add(new ConnectMethod
                {
                    ConnectMethodName = ConnectWindow_Translation.ConnectMethodScanIP,
                    Content = new ScanRangeViewModel(),
                });

            ConnectMethods.Add(new ConnectMethod
                {
                    ConnectMethodName = ConnectWindow_Translation.ConnectMethodScanSubnet,
                    Content = new ScanSubnetViewModel(),
                });

            ConnectMethods.Add(new ConnectMethod
                {
                    ConnectMethodName = ConnectWindow_Translation.ConnectMethodScanNIC,
                    Content = new ScanNetworkInterfaceViewModel(),
                });

            SelectedConnectMethodIndex = Settings.Default.SelectedConnectMethodIndex;
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread because no SynchronizingObject is set, so the
        /// view refresh is handed to ExecuteOnUI instead of being called here.
        /// </summary>
        void filterTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ExecuteOnUI(() => DetectedInvertersView.Refresh());
        }

        public IList<ConnectMethod> ConnectMethods { get; set; }

        public ICollectionView DetectedInvertersView { get; set; }

        public IList<InverterScanRecord> DetectedInverters
        {
            get
            {
                return detectedInverters;
            }
            set
            {
                detectedInverters = value;
                RaisePropertyChanged("DetectedInverters");
            }
        }

        public bool ExpanderOpen
        {
            get { return expanderOpen; }
            set
            {
                expanderOpen = value;
                RaisePropertyChanged("ExpanderOpen");
            }
        }

        public IList<string> InverterTypes
        {
            get
            {
                return inverterTypes;
            }
            set
            {
                inverterTypes = value;
                RaisePropertyChanged("InverterTypes");
            }
        }

        public string InverterTypeFilter
        {
            get
            {
                return inverterTypeFilter;
            }
            set
            {
                inverterTypeFilter = value;
                RaisePropertyChanged("InverterTypeFilter");
                // A type filter applies at once, unlike SerialFilter, which waits for the timer.
                DetectedInvertersView.Refresh();
            }
        }

        public bool ScanRunning
        {
            get
            {
                return scanRunning;
            }
            set
            {
                scanRunning = value;
                RaisePropertyChanged("ScanRunning");
            }
        }

        public ConnectMethod SelectedConnectMethod
        {
            get
            {
                return selectedConnectMethod;
            }
            set
            {
                selectedConnectMethod = value;
                RaisePropertyChanged("SelectedConnectMethod");
            }
        }

        public int SelectedConnectMethodIndex
        {
            get
            {
                return selectedConnectMethodIndex;
            }
            set
            {
                selectedConnectMethodIndex = value;
                RaisePropertyChanged("SelectedConnectMethodIndex");
            }
        }

        public InverterScanRecord SelectedInverter
        {
            get
            {
                return selectedInverter;
            }
            set
            {
                selectedInverter = value;
                RaisePropertyChanged("SelectedInverter");
            }
        }

        public string SerialFilter
        {
            get
            {
                return serialFilter;
            }
            set
            {
                serialFilter = value;
                RaisePropertyChanged("SerialFilter");
                // Assigning Interval to a running timer resets its count, so each keystroke pushes
                // the refresh back: changes at 0 and 200 ms give one refresh at about 500 ms.
                filterTimer.Interval = TIMER_INTERVAL;
                if (!filterTimer.Enabled)
                    filterTimer.Start();
            }
        }

        public ICommand ScanCommand
        {
            get
            {
                // Only a scan tab has ranges to scan; a running scan can be stopped from any tab.
                if (scanCommand == null)
                    scanCommand = new RelayCommand(param => this.ScanExecute(), param => ScanRunning || SelectedConnectMethod != null && SelectedConnectMethod.Content is ScanViewModelBase);
                return scanCommand;
            }
        }

        public ICommand ConnectCommand
        {
            get
            {
                if (connectCommand == null)
                    connectCommand = new RelayCommand(param => this.ConnectExecute());
                return connectCommand;
            }
        }

        public ICommand RemoveSelectedInverterCommand
        {
            get
            {
                if (removeSelectedInverterCommand == null)
                    removeSelectedInverterCommand = new RelayCommand(param => this.RemoveSelectedInverterCommandExecute(), this.RemoveSelectedInverterCanExecute);
                return removeSelectedInverterCommand;
            }
        }

        public ICommand ClearAllInvertersCommand
        {
            get
            {
                if (clearAllInvertersCommand == null)
                    clearAllInvertersCommand = new RelayCommand(param => this.ClearAllInvertersExecute(), this.ClearAllInvertersCanExecute);
                return clearAllInvertersCommand;
            }
        }

        public ICommand FilterByTypeCommand
        {
            get
            {
                if (filterByTypeCommand == null)
                    filterByTypeCommand = new RelayCommand(param => this.FilterByTypeExecute(), this.FilterByTypeCanExecute);
                return filterByTypeCommand;
            }
        }

        /// <summary>
        /// Each value is stored as a Base64 string made by ObjectEncoder, the form
        /// InitDetectedInverters decodes when a view model is next built; only the property name
        /// and direction of each sort description are kept.
        /// </summary>
        public void SaveSettings()
        {
            var objectEncoder = new ObjectEncoder();
            Settings.Default.KnownInverters = objectEncoder.Base64Encode(DetectedInverters);
            var serializableSortDescriptions = GetSerializableSortDescriptions();
            Settings.Default.ConnectSortOrder = objectEncoder.Base64Encode(serializableSortDescriptions);
            Settings.Default.SelectedConnectMethodIndex = SelectedConnectMethodIndex;
            Settings.Default.Save();
        }

        private List<SerializableSortDescription> GetSerializableSortDescriptions()
        {
            return DetectedInvertersView.SortDescriptions.Select(sd => new SerializableSortDescription { PropertyName = sd.PropertyName, Direction = sd.Direction }).ToList();
        }

        private void ScanExecute()
        {
            // While ScanRunning is true this cast may give null, since the command stays enabled
            // on any tab, but that path only stops the scan and never uses it.
            var scanViewModel = SelectedConnectMethod.Content as ScanViewModelBase;

            if (!ScanRunning)
            {
                // Check validates the tab's input; a failed check shows a message and leaves
                // ScanRunning false.
                if (!scanViewModel.Check())
                {
                    requestService.RequestMessageBox(new EventArguments.RequestMessageBoxEventArgs(
                        ConnectWindow_Translation.ScanSettingsEmpty, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation), this);
                    return;
                }

                ScanRunning = true;
                ExpanderOpen = true;

                scanViewModel.SaveSettings();

                // Ranges are scanned one after another on a background task; found inverters
                // arrive through scanService_IpScanned, not as a return value.
                System.Threading.Tasks.Task
                    .Factory
                    .StartNew(() =>
                    {
                        foreach (var range in scanViewModel.GetScanRanges())
                        {
                            try
                            {
                                scanService.ScanRange(range.Start, range.End, scanViewModel.Port);
                            }
                            catch (ArgumentException ex)
                            {
                                // An invalid range is logged and reported, and the loop then goes
                                // on with the remaining ranges.
                                log.Warn(ex);
                                ScanRunning = false;
                                requestService.RequestMessageBox(new EventArguments.RequestMessageBoxEventArgs(
                                ConnectWindow_Translation.ScanSettingsIncorrect, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation), this);
                           }
                        }
                    })
                    .ContinueWith(t =>
                        {
                            // ContinueWith without options runs however the task ended, so
                            // ScanRunning is reset and the type list rebuilt even after an
                            // exception escapes the loop.
                            ScanRunning = false;
                            UpdateAllInverterTypes();
                        });
            }
            else
            {
                // A second press while scanning stops it; the task's continuation also sets
                // ScanRunning false once ScanRange returns.
                scanService.ForceStopScan();
                ScanRunning = false;
            }
        }

        private void ConnectExecute()
        {
            // With no selection nothing happens. Otherwise the Connection is filled first, so it
            // holds the inverter's address before the window handles "DoConnect" and closes.
            if (SelectedInverter != null)
            {
                SetConnectionSettings();
                requestService.LaunchRequest("DoConnect");
            }
        }

        private void RemoveSelectedInverterCommandExecute()
        {
            if (SelectedInverter != null)
            {
                // The record is held in a local so the type check below uses the removed inverter
                // even if the selection changes during Remove. Its type leaves InverterTypes only
                // when no remaining inverter shares it: removing one of two "X" records keeps "X".
                var selectedInverter = SelectedInverter;
                DetectedInverters.Remove(selectedInverter);
                if (!DetectedInverters.Any(i => i.InverterType == selectedInverter.InverterType))
                    InverterTypes.Remove(selectedInverter.InverterType);
            }
        }

        private bool RemoveSelectedInverterCanExecute(object obj)
        {
            return SelectedInverter != null;
        }

        private void ClearAllInvertersExecute()
        {
            // InverterTypes is emptied entirely, including its empty entry; UpdateAllInverterTypes
            // rebuilds it when the next scan finishes.
            DetectedInverters.Clear();
            InverterTypes.Clear();
        }

        private bool ClearAllInvertersCanExecute(object obj)
        {
            return DetectedInverters.Count > 0;
        }

        private void FilterByTypeExecute()
        {
            // Runs only with a selection, as FilterByTypeCanExecute requires; the
            // InverterTypeFilter setter refreshes the view immediately.
            InverterTypeFilter = SelectedInverter.InverterType;
        }

        private bool FilterByTypeCanExecute(object obj)
        {
            return SelectedInverter != null;
        }

        private void InitDetectedInverters()
        {
            var connectedInvertersString = Settings.Default.KnownInverters;
            // With no stored list a fresh ObservableCollection is used; otherwise the list is
            // decoded from the Base64 string SaveSettings wrote.
            if (string.IsNullOrWhiteSpace(connectedInvertersString))
            {
                DetectedInverters = new ObservableCollection<InverterScanRecord>();
            }
            else
            { 
                var objectEncoder = new ObjectEncoder();
                DetectedInverters = objectEncoder.Base64Decode<IList<InverterScanRecord>>(connectedInvertersString);
            }

            UpdateAllInverterTypes();

            // Opens the results area at start-up when known inverters were restored.
            if (DetectedInverters.Count > 0) ExpanderOpen = true;

            // The view is taken after DetectedInverters is assigned, since it wraps that
            // particular collection; replacing the list later would leave the view on the old one.
            DetectedInvertersView = CollectionViewSource.GetDefaultView(DetectedInverters);
            DetectedInvertersView.Filter = DetectedInvertersFilter;
            // Any failure while decoding or applying the saved sort order, such as an unreadable
            // stored value, is logged and does not stop construction.
            try
            {
                var objectEncoder = new Business.Serialization.ObjectEncoder();
                var savedSortDescriptions = objectEncoder.Base64Decode<List<SerializableSortDescription>>(Settings.Default.ConnectSortOrder);
                foreach (var sort in savedSortDescriptions)
                {
                    DetectedInvertersView.SortDescriptions.Add(new SortDescription { PropertyName = sort.PropertyName, Direction = sort.Direction });
                }
            }
            catch (Exception ex)
            {
                log.Warn("Error while restoring connect grid sort order", ex);
            }

            (DetectedInverters as ObservableCollection<InverterScanRecord>).CollectionChanged += DetectedInverters_CollectionChanged;
        }

        /// <summary>
        /// Refreshes the view whenever the list changes, so added or replaced scan results are
        /// checked again against the current type and serial filters.
        /// </summary>
        void DetectedInverters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (DetectedInvertersView != null)
                DetectedInvertersView.Refresh();
        }

        /// <summary>
        /// An item passes only if both filters accept it, and a blank filter accepts everything.
        /// The type must match exactly, while the serial only has to contain the filter text, so
        /// SerialFilter "12" keeps serial "A1234" and drops "B9876".
        /// </summary>
        private bool DetectedInvertersFilter(object item)
        {
            InverterScanRecord rec = item as InverterScanRecord;

            bool typeFilter = String.IsNullOrWhiteSpace(InverterTypeFilter) || rec.InverterType.Equals(InverterTypeFilter);
            bool serialFilter = String.IsNullOrWhiteSpace(SerialFilter) || rec.Serial.Contains(SerialFilter);
            return typeFilter && serialFilter;
        }

        private void UpdateAllInverterTypes()
        {
            // Distinct types plus an empty string, sorted so the empty entry comes first; an empty
            // InverterTypeFilter disables type filtering. Records typed "B", "A", "A" give "",
            // "A", "B".
            IList<string> types = DetectedInverters.Select(i => i.InverterType).Distinct().ToList();
            types.Add(string.Empty);
            InverterTypes = new ObservableCollection<string>(types.OrderBy(str => str));
        }

        private void SetConnectionSettings()
        {
            Connection.CompanyName = Helpers.AssemblyInformation.CompanyName;
            // A scanned inverter is always reached over the network, which uses bus address 0.
            Connection.UseCom = false;
            Connection.UssAddress = 0;
            Connection.IPAddress = SelectedInverter.IPAddress;
            Connection.TcpPort = SelectedInverter.Port;
        }

        private void scanService_IpScanned(object sender, IpScannedEventArgs e)
        {
            // InverterType falls back to the type code when the device reports a blank type name.
            Business.InverterScan.InverterScanRecord inv = new Business.InverterScan.InverterScanRecord
            { 
                IPAddress = e.ConnectionDetails.IpAddress,
                Port = e.ConnectionDetails.Port,
                Serial = e.InverterInfo.Serial,
                InverterType = String.IsNullOrWhiteSpace(e.InverterInfo.InverterType)
                                   ? e.InverterInfo.InverterTypeCode
                                   : e.InverterInfo.InverterType,
                
                Compatibility = e.InverterInfo.Compatibility

            };

            // Checks and queues changes under a lock on this view model. A record equal to a
            // listed one (by the record's own equality) replaces it and moves to the end, carrying
            // the fresh data. A new record is added only when no listed inverter has the same
            // serial and type.
            lock (this)
            {
                if (!DetectedInverters.Contains(inv))
                {
                    if (!DetectedInverters.Any(i => i.Serial == inv.Serial && i.InverterType == inv.InverterType)) // if inverter is not in list
                        ExecuteOnUI(() => DetectedInverters.Add(inv));
                }
                else
                {
                    ExecuteOnUI(() =>
                        {
                            DetectedInverters.Remove(inv);
                            DetectedInverters.Add(inv);
                        });
                }
            }
        }
    }
}
