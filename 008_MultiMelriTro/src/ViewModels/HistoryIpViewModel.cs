namespace MultiMelriTro.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Threading;

    using Helpers;

    using Properties;

    /// <summary>
    ///     View model used for adding an ip address from the history.
    /// </summary>
    public sealed class HistoryIpViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        ///     The default maximum number of items.
        /// </summary>
        private const int DefaultHistoryLength = 5;

        #endregion

        #region Fields

        /// <summary>
        /// The ip address
        /// </summary>
        private string ipAddress;

        /// <summary>
        ///     The ip history.
        /// </summary>
        private ObservableCollection<string> ipHistory;

        /// <summary>
        ///     The memorize command.
        /// </summary>
        private ICommand memorizeCommand;

        /// <summary>
        ///     The save history command.
        /// </summary>
        private ICommand saveHistoryCommand;

        /// <summary>
        ///     The maximum number of items.
        /// </summary>
        private int maxItems = DefaultHistoryLength;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryIpViewModel"/> class.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        public HistoryIpViewModel(string settingName)
        {
            // The collection must exist before LoadIpHistory adds to it.
            this.IpHistory = new ObservableCollection<string>();
            this.SettingName = settingName;
            this.LoadIpHistory();

            // Defaults the input to the most recent entry, or to an empty string rather than null
            // when there is no history.
            var firstHistoryItem = this.IpHistory.FirstOrDefault();
            this.IpAddress = firstHistoryItem ?? string.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the setting.
        /// </summary>
        /// <value>The name of the setting.</value>
        public string SettingName { get; private set; }

        /// <summary>
        ///     Gets or sets the ip address.
        /// </summary>
        /// <value>The ip address.</value>
        public string IpAddress
        {
            get
            {
                return this.ipAddress;
            }

            set
            {
                this.ipAddress = value;
                this.OnPropertyChanged("IpAddress");
            }
        }

        public ObservableCollection<string> IpHistory
        {
            get
            {
                return this.ipHistory;
            }

            set
            {
                this.ipHistory = value;
                this.OnPropertyChanged("IpHistory");
            }
        }

        /// <summary>
        ///     Gets or sets the maximum items.
        /// </summary>
        /// <value>The maximum items.</value>
        public int MaxItems
        {
            get
            {
                return this.maxItems;
            }

            set
            {
                this.maxItems = value;
                this.OnPropertyChanged("MaxItems");
            }
        }

        /// <summary>
        ///     Gets the save history command.
        /// </summary>
        /// <value>The save history command.</value>
        public ICommand SaveHistoryCommand
        {
            get
            {
                if (this.saveHistoryCommand == null)
                {
                    this.saveHistoryCommand = new RelayCommand(e => this.SaveIpHistory());
                }

                return this.saveHistoryCommand;
            }
        }

        /// <summary>
        ///     Gets the memorize command.
        /// </summary>
        /// <value>The memorize command.</value>
        public ICommand MemorizeCommand
        {
            get
            {
                if (this.memorizeCommand == null)
                {
                    this.memorizeCommand = new RelayCommand(e => this.MemorizeCurrentItem());
                }

                return this.memorizeCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Loads the ip history.
        /// </summary>
        private void LoadIpHistory()
        {
            // The setting is looked up by the name given to the constructor, so each instance
            // keeps its own list; a missing or non-string value reaches the unpacker as null.
            var ips = IpAddressHelper.UnpackIpAddressList(Settings.Default[this.SettingName] as string);
            foreach (var ip in ips)
            {
                this.IpHistory.Add(ip);
            }
        }

        /// <summary>
        ///     Saves the ip history.
        /// </summary>
        private void SaveIpHistory()
        {
            // Copies the collection to a list before packing, then saves all settings at once.
            Settings.Default[this.SettingName] = IpAddressHelper.PackIpAddressList(new List<string>(this.IpHistory));
            Settings.Default.Save();
        }

        /// <summary>
        ///     Memorizes the current item.
        /// </summary>
        private void MemorizeCurrentItem()
        {
            // Keeps the history most-recent-first without duplicates. A new address trims the
            // oldest entries until there is room, so with MaxItems 5 and 5 entries, one is removed
            // before the insert. A known address is moved to the front, and blank input is
            // ignored.
            if (!string.IsNullOrWhiteSpace(this.IpAddress))
            {
                if (!this.IpHistory.Contains(this.IpAddress))
                {
                    if (this.IpHistory.Count >= this.MaxItems)
                    {
                        // Loops rather than removing once, so the list also shrinks correctly if
                        // MaxItems was lowered below the current count.
                        while (this.IpHistory.Count >= this.MaxItems)
                        {
                            this.IpHistory.RemoveAt(this.IpHistory.Count - 1);
                        }
                    }

                    this.IpHistory.Insert(0, this.IpAddress);
                }
                else
                {
                    this.IpHistory.Remove(this.IpAddress);
                    this.IpHistory.Insert(0, this.IpAddress);
                }
            }
        }

        #endregion
    }
}
