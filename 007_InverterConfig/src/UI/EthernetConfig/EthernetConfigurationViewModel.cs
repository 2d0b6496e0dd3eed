/*
 * Presents a device's Ethernet settings as four dotted address strings plus a DHCP flag, with each
 * address backed by four byte adapters in ControlsList. ReadFill builds seventeen adapters in a
 * fixed order. ReadFinalize then joins each group of four into a string, and the address setters
 * split edited strings back into the adapters, so the ControlsList indices and the offset fields
 * must stay aligned. Saving goes through the base save with Reboot as the callback, which records
 * the new IP as the host name and can request a device reboot.
 */
using Business;
using Business.Managers;
using Business.ParameterAdapters;
using Business.Passwords;
using Business.Reboot;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;
using InverterConfig.Resources;
using System;
using System.Windows;

namespace InverterConfig.UI.EthernetConfig
{
    public class EthernetConfigurationViewModel : SavingViewModel
    {
        /// <summary>
        /// These are the ControlsList indices of each address's first octet adapter, matching
        /// ReadFill's add order (IP 0-3, subnet 4-7, gateway 8-11, DNS 12-15); they only line up if
        /// ControlsList is empty when ReadFill starts adding.
        /// </summary>
        private int ipOffset = 0x0;
        private int subnetOffset = 0x4;
        private int gatewayOffset = 0x8;
        private int dnsOffset = 0xc;

        /// <summary>
        /// "..." marks an unset or unreadable address; it splits into four empty parts, which
        /// UpdateOctets writes as zeros.
        /// </summary>
        private string ipAddress = "...";
        private string subnetMask = "...";
        private string standardGateway = "...";
        private string dnsAddress = "...";

        private RebootService rebootService;

        private bool rebootAfterSave;

        private bool reconnectAfterReboot;

        private SavingParameterAdapter dhcp;

        public EthernetConfigurationViewModel(Connection connection, PasswordService passwordService, RebootService rebootService) : base(connection, passwordService)
        {
            this.rebootService = rebootService;
        }

        #region Properties

        public string IPAddresss
        {
            get { return ipAddress; }
            set
            {
                // UpdateOctets runs before the field is stored, so an invalid value throws and
                // leaves both the field and the adapters unchanged; an equal string skips the
                // write entirely.
                if (!ipAddress.Equals(value))
                {
                    UpdateOctets(ipOffset, ipAddress, value);                    

                    ipAddress = value;
                    RaisePropertyChanged("IPAddresss");
                }
            }
        }

        public string SubnetMask
        {
            get { return subnetMask; }
            set
            {
                if (!subnetMask.Equals(value))
                {
                    UpdateOctets(subnetOffset, subnetMask, value);

                    subnetMask = value;
                    RaisePropertyChanged("SubnetMask");
                }
            }
        }

        public string StandardGateway
        {
            get { return standardGateway; }
            set
            {
                if (!standardGateway.Equals(value))
                {
                    UpdateOctets(gatewayOffset, standardGateway, value);

                    standardGateway = value;
                    RaisePropertyChanged("StandardGateway");
                }
            }
        }

        public string DnsAddress
        {
            get { return dnsAddress; }
            set
            {
                if (!dnsAddress.Equals(value))
                {
                    UpdateOctets(dnsOffset, dnsAddress, value);

                    dnsAddress = value;
                    RaisePropertyChanged("DnsAddress");
                }
            }
        }

        public bool RebootAfterSave
        {
            get { return rebootAfterSave; }
            set
            {
                rebootAfterSave = value;
                RaisePropertyChanged("RebootAfterSave");
            }
        }

        public bool ReconnectAfterReboot
        {
            get { return reconnectAfterReboot; }
            set
            {
                reconnectAfterReboot = value;
                RaisePropertyChanged("ReconnectAfterReboot");
            }
        }

        /// <summary>
        /// Exposed so the view can bind the DHCP adapter directly; ReadFill assigns it.
        /// </summary>
        public SavingParameterAdapter Dhcp
        {
            get { return dhcp; }
            set
            {
                dhcp = value;
                RaisePropertyChanged("Dhcp");
            }
        }

        #endregion

        protected override void ReadFill()
        {
            // Any exception is logged and shown in a message box instead of propagating; adapters
            // added before the failure stay in ControlsList.
            try
            {
                SavingParameterAdapter ipAddress0 = new IPByteParameterAdapter(0x19A, 0x0);
                SavingParameterAdapter ipAddress1 = new IPByteParameterAdapter(0x19A, 0x1);
                SavingParameterAdapter ipAddress2 = new IPByteParameterAdapter(0x19A, 0x2);
                SavingParameterAdapter ipAddress3 = new IPByteParameterAdapter(0x19A, 0x3);

                ControlsList.Add(ipAddress0);
                ControlsList.Add(ipAddress1);
                ControlsList.Add(ipAddress2);
                ControlsList.Add(ipAddress3);

                SavingParameterAdapter subnet0 = new IPByteParameterAdapter(0x19B, 0x0);
                SavingParameterAdapter subnet1 = new IPByteParameterAdapter(0x19B, 0x1);
                SavingParameterAdapter subnet2 = new IPByteParameterAdapter(0x19B, 0x2);
                SavingParameterAdapter subnet3 = new IPByteParameterAdapter(0x19B, 0x3);

                ControlsList.Add(subnet0);
                ControlsList.Add(subnet1);
                ControlsList.Add(subnet2);
                ControlsList.Add(subnet3);

                SavingParameterAdapter gateway0 = new IPByteParameterAdapter(0x19E, 0x0);
                SavingParameterAdapter gateway1 = new IPByteParameterAdapter(0x19E, 0x1);
                SavingParameterAdapter gateway2 = new IPByteParameterAdapter(0x19E, 0x2);
                SavingParameterAdapter gateway3 = new IPByteParameterAdapter(0x19E, 0x3);

                ControlsList.Add(gateway0);
                ControlsList.Add(gateway1);
                ControlsList.Add(gateway2);
                ControlsList.Add(gateway3);

                SavingParameterAdapter dns0 = new IPByteParameterAdapter(0x1A0, 0x0);
                SavingParameterAdapter dns1 = new IPByteParameterAdapter(0x1A0, 0x1);
                SavingParameterAdapter dns2 = new IPByteParameterAdapter(0x1A0, 0x2);
                SavingParameterAdapter dns3 = new IPByteParameterAdapter(0x1A0, 0x3);
                // Dhcp is created here but added last, which gives it index 16, after the four DNS
                // adapters.
                Dhcp = new IPByteParameterAdapter(0x1A1, 0x0);

                ControlsList.Add(dns0);
                ControlsList.Add(dns1);
                ControlsList.Add(dns2);
                ControlsList.Add(dns3);
                ControlsList.Add(Dhcp);
            }
            catch (Exception ex)
            {
                Log.Error("Error while reading IP Settings", ex);
                ShowMessageBox(IPSettingsWindow.ErrorWhileReading, MessageBoxImage.Exclamation);
            }
        }

        protected override void ReadFinalize()
        {
            // Assigning through the setters raises PropertyChanged for the bindings and also calls
            // UpdateOctets, which writes back any octet whose text differs from the old string.
            base.ReadFinalize();

            IPAddresss = UpdateAddress(ipOffset);
            SubnetMask = UpdateAddress(subnetOffset);
            StandardGateway = UpdateAddress(gatewayOffset);
            DnsAddress = UpdateAddress(dnsOffset);            
        }

        private string UpdateAddress(int offset)
        {
            var address = string.Format("{0}.{1}.{2}.{3}", ControlsList[offset].ControlValue, ControlsList[offset + 1].ControlValue, ControlsList[offset + 2].ControlValue, ControlsList[offset + 3].ControlValue);
            if (!IPManager.IsIPv4(address))
            {
                return "...";
            }
            return address;
        }

        /// <summary>
        /// The callback and showSuccessMessage arguments are ignored: the base save always gets
        /// Reboot as its callback and is told to show the success message.
        /// </summary>
        protected override void OnSaveView(Action callback, bool showSuccessMessage = true)
        {
            base.OnSaveView(Reboot, true);
        }

        private void Reboot()
        {
            // lastSaveSucceeded comes from the base save; when it is false, nothing is stored and
            // no reboot is offered.
            if (lastSaveSucceeded)
            {
                // The edited IP is persisted as HostName in the application settings before any
                // reboot is requested.
                Settings.Default.HostName = IPAddresss;
                Settings.Default.Save();

                if (RebootAfterSave)
                {
                    RequestMessageBoxEventArgs args = new RequestMessageBoxEventArgs(Resources.Default.RebootMessage, AssemblyInformation.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    requestService.RequestMessageBox(args, this);
                    // Result is read right after RequestMessageBox returns, so the request must
                    // fill it synchronously; any answer other than Yes skips the reboot.
                    if (args.Result == MessageBoxResult.Yes)
                    {
                        // CloseWindow is passed to the reboot service as a callback; it runs the
                        // cancel command to close this view.
                        rebootService.Reboot(Connection, RebootAfterSave, ReconnectAfterReboot, CloseWindow, string.Format("Reset by {0}", AssemblyInformation.ProductName));
                    }
                }
            }
        }

        private void CloseWindow()
        {
            CancelCommand.Execute(null);
        }

        /// <summary>
        /// Writes each changed octet into the adapter at offset + i. A new value that is neither a
        /// valid IPv4 address nor "..." throws an ArgumentException before any adapter is written.
        /// The empty parts of "..." become 0, because TryParse leaves 0 on failure.
        /// </summary>
        private void UpdateOctets(int offset, string oldValue, string newValue)
        {
            string[] oldSplittedAddress = oldValue.Split(new char[] { '.' });
            string[] newSplittedAddress = newValue.Split(new char[] { '.' });
            if (newValue != "..." && !IPManager.IsIPv4(newValue))
            {
                throw new ArgumentException("Invalid IPv4 address.", "newValue");
            }
            for (int i = 0; i < oldSplittedAddress.Length; ++i)
            {
                if (!oldSplittedAddress[i].Equals(newSplittedAddress[i]))
                {
                    double number = 0;
                    double.TryParse(newSplittedAddress[i], out number);

                    ControlsList[offset + i].ControlValue = number;
                }
            }
        }
    }
}
