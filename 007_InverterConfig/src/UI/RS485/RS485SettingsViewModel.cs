/*
 * Backs the RS485 settings view. It offers the baud rates and three protocol choices for
 * selection, and binds the SelectedUssAddress, SelectedProtocol and SelectedBaudRate adapters to
 * parameters 406, 407 and 420, which ReadFill registers in the inherited ControlsList. Every save
 * is routed through the base save with Reboot as its completion step. If the save succeeded and
 * RebootAfterSave is set, the user is asked to confirm, and on Yes the connection is handed to the
 * reboot service with CloseWindow as its callback.
 */
using System.Collections.Generic;
using System.Windows;
using Business;
using Business.Enums;
using Business.ParameterAdapters;
using Business.Reboot;
using InverterConfig.EventArguments;
using InverterConfig.Resources;

namespace InverterConfig.UI.RS485
{
    /// <summary>
    /// Settings View Model
    /// </summary>
    public class RS485SettingsViewModel : SavingViewModel
    {
        #region Private Fields

        #region Services
        /// <summary>
        /// Performs the reboot after a confirmed save; it is supplied by whoever constructs this
        /// view model.
        /// </summary>
        private RebootService rebootService;
        #endregion

        #region Backing Fields
        /// <summary>
        /// Maps protocol enum values to localized display names; InitProtocols builds it once in
        /// the constructor.
        /// </summary>
        private IDictionary<RS485Protocol, string> protocols;
        private bool rebootAfterSave;
        private bool reconnectAfterReboot;
        
        
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of Settings View Model, initialize needed objects and get data.
        /// </summary>
        public RS485SettingsViewModel(Connection connection,
                           Business.Passwords.PasswordService passwordService,
                           RebootService rebootService) :
            base(connection, passwordService)
        {
            this.rebootService = rebootService;
            // The reboot-needed label starts hidden; nothing in this class shows it again, and
            // this property raises no change notification.
            RebotNeededLabelVisibility = Visibility.Collapsed;
            // Baud rates keyed by their numeric rate (uint) with a display name each.
            BaudRates = Business.Managers.BaudRatesManager.GetBaudRateValueNamePairs();
            Protocols = InitProtocols();
        }
        #endregion

        #region Public Properties

        public Visibility RebotNeededLabelVisibility { get; set; }

        public IDictionary<uint, string> BaudRates { get; private set; }

        public IDictionary<RS485Protocol, string> Protocols
        {
            get
            {
                return protocols;
            }
            set
            {
                protocols = value;
                RaisePropertyChanged("Protocols");
            }
        }

        /// <summary>
        /// When false, a successful save ends without the reboot prompt. Reboot passes it on to
        /// RebootService.Reboot, where it is always true, because that call is only reached when
        /// this flag is set.
        /// </summary>
        public bool RebootAfterSave
        {
            get
            {
                return rebootAfterSave;
            }
            set
            {
                rebootAfterSave = value;
                RaisePropertyChanged("RebootAfterSave");
            }
        }

		/// <summary>
		/// Passed unchanged to RebootService.Reboot together with the reboot request.
		/// </summary>
		public bool ReconnectAfterReboot
		{
			get
			{
				return reconnectAfterReboot;
			}
			set
			{
				reconnectAfterReboot = value;
				RaisePropertyChanged("ReconnectAfterReboot");
			}
		}

        /// <summary>
        /// Adapters for the three editable parameters; ReadFill creates them afresh, each with
        /// second argument 0.
        /// </summary>
        private ByteParameterAdapter selectedProtocol;
        private UintParameterAdapter selectedBaudRate;
        private UssAddressParameterAdapter selectedUssAddress;

        public ByteParameterAdapter SelectedProtocol
        {
            get
            {
                return selectedProtocol;
            }
            set
            {
                selectedProtocol = value;
                RaisePropertyChanged("SelectedProtocol");
            }
        }

        public UintParameterAdapter SelectedBaudRate
        {
            get
            {
                return selectedBaudRate;
            }
            set
            {
                selectedBaudRate = value;
                RaisePropertyChanged("SelectedBaudRate");
            }
        }

        public UssAddressParameterAdapter SelectedUssAddress
        {
            get
            {
                return selectedUssAddress;
            }
            set
            {
                selectedUssAddress = value;
                RaisePropertyChanged("SelectedUssAddress");
            }
        }

        #endregion

        /// <summary>
        /// Creates one adapter per RS485 parameter (406, 407, 420) and appends all three to
        /// ControlsList, the list the inherited SavingViewModel works with.
        /// </summary>
        protected override void ReadFill()
        {
            SelectedUssAddress = new UssAddressParameterAdapter(406, 0);
            SelectedProtocol = new ByteParameterAdapter(407, 0);
            SelectedBaudRate = new UintParameterAdapter(420, 0);

            ControlsList.AddRange(new List<SavingParameterAdapter>
                                      {
                                          SelectedUssAddress,
                                          SelectedProtocol,
                                          SelectedBaudRate
                                      });
        }

        /// <summary>
        /// The callback and flag passed in are not used: the base save always runs with Reboot as
        /// its completion callback and the success message shown, so every save from this view ends
        /// in the reboot check.
        /// </summary>
        protected override void OnSaveView(System.Action callback, bool showSuccessMessage = true)
        {
            base.OnSaveView(this.Reboot, showSuccessMessage: true);
        }

        private void Reboot()
        {
            // A reboot is needed after saving in order to activate the protocol change.
            if (lastSaveSucceeded && RebootAfterSave)
            {
                // Builds a Yes/No question box titled with the product name. The answer is read
                // from args.Result right after RequestMessageBox returns, so any result other than
                // Yes, including the initial None, leaves the device running.
                RequestMessageBoxEventArgs args = new RequestMessageBoxEventArgs(Resources.Default.RebootMessage,
                                                                                 Helpers.AssemblyInformation
                                                                                     .ProductName,
                                                                                 MessageBoxButton.YesNo,
                                                                                 MessageBoxImage.Question,
                                                                                 MessageBoxResult.None);

                requestService.RequestMessageBox(args,
                                                 this);

                if (args.Result == MessageBoxResult.Yes)
                {
                    // The reason text is built by formatting the product name into "Reset by {0}".
                    // CloseWindow is handed over so the settings window can be closed as part of
                    // the reboot.
                    rebootService.Reboot(Connection, RebootAfterSave, ReconnectAfterReboot, CloseWindow,
                                         string.Format("Reset by {0}", Helpers.AssemblyInformation.ProductName));
                }
            }
        }

        /// <summary>
        /// Closes the view through the inherited CancelCommand, the same path as a user cancel.
        /// </summary>
        private void CloseWindow()
        {
            CancelCommand.Execute(null);
        }

        #region Dictionaries
        /// <summary>
        /// Only these three protocols can be chosen from the view; any other RS485Protocol value
        /// has no entry here.
        /// </summary>
        private IDictionary<RS485Protocol, string> InitProtocols()
        {
            return new Dictionary<RS485Protocol, string>
                   {
                       {RS485Protocol.UsskModBusRtu, Resources.RS485SettingsWindow.RS485Protocol_UssRpc},
                       {RS485Protocol.MeteocontrolSlave, Resources.RS485SettingsWindow.RS485Protocol_Meteocontrol},
                       {RS485Protocol.ModBusRtumaster, Resources.RS485SettingsWindow.RS485Protocol_ModBus}

                   };
        }
        #endregion
    }
}
