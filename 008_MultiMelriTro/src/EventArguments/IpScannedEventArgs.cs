using System;
using ComDLL.ConnectionSettings;
using MultiMelriTro.Connect;

namespace MultiMelriTro.EventArguments
{
    /// <summary>
    /// One scanned address: how it was reached and, when an inverter answered, what it reported.
    /// </summary>
    public class IpScannedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance; inverterInfo is null for an address where no inverter answered.
        /// </summary>
        public IpScannedEventArgs(ConnectionSettingsBase connectionDetails, InverterInformation inverterInfo)
        {
            ConnectionDetails = connectionDetails;
            InverterInfo = inverterInfo;
        }

        /// <summary>Gets the settings the address was reached with.</summary>
        public ConnectionSettingsBase ConnectionDetails { get; private set; }

        /// <summary>Gets what the inverter reported.</summary>
        public InverterInformation InverterInfo { get; private set; }
    }
}
