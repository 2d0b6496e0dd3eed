using System;
using ComDLL.Device;
using System.Text.RegularExpressions;

namespace MultiMelriTro.Connect
{
    /// <summary>
    /// This class represents the DeviceWithRtpTimeout class.
    /// </summary>
    public class DeviceWithRtpTimeout : Device
    {
        /// <summary>
        /// The device serial number stirng.
        /// </summary>
        private string serialNumber;

        /// <summary>
        /// The device type stirng.
        /// </summary>
        private string deviceType;

        /// <summary>
        /// The device firmware package version stirng.
        /// </summary>
        private string firmwarePackageVersion;

        /// <summary>
        /// The mac address stirng.
        /// </summary>
        private string macAddress;

        /// <summary>
        /// Initializes a new instance of the DeviceWithRtpTimeout class.
        /// </summary>
        /// <param name="protocolManager">
        /// The protocol manager.
        /// </param>
        public DeviceWithRtpTimeout(ProtocolManager protocolManager) : base(protocolManager)
        {
            // Default wait for each device command, in milliseconds: 60000 ms is one minute.
            // Callers may lower or raise it before the first property read.
            this.RtpTimeout = 60000;
        }

        /// <summary>
        /// Gets or sets the rtp timeout.
        /// </summary>
        public int RtpTimeout { get; set; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Read once, then cached. A null reply is not cached, so the command is sent again
                // on the next read.
                return this.serialNumber ?? (this.serialNumber = this.GetSerialNumber());
            }
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        public string DeviceType
        {
            get
            {
                return this.deviceType ?? (this.deviceType = this.GetDeviceType());
            }
        }

        /// <summary>
        /// Gets the FirmwarePackageVersion.
        /// </summary>
        public string FirmwarePackageVersion
        {
            get
            {
                // Cached like the other properties, so a later change to the timeout does not
                // cause a value that is already held to be read again.
                return this.firmwarePackageVersion
                       ?? (this.firmwarePackageVersion = this.GetFirmwarePackageVersion());
            }
        }

        /// <summary>
        /// Gets the mac address.
        /// </summary>
        public string MacAddress
        {
            get
            {
                return this.macAddress ?? (this.macAddress = this.GetMacAddress());
            }
        }

        public string GetSerialNumber()
        {
            string temp = this.ProtocolManager.RtpProtocol.SendRtpCommand(
                "DORBETEC.GetStringParameter 43", this.RtpTimeout);
            // Only one leading and one trailing double quote are removed. For example, "ABC"
            // becomes ABC, while quotes inside the value stay.
            temp = new Regex("^\"").Replace(temp, string.Empty);
            temp = new Regex("\"$").Replace(temp, string.Empty);
            return temp;
        }

        public string GetDeviceType()
        {
            // Parameter index 20 holds the device type; the reply is unquoted in the same way as
            // the serial number.
            string temp = this.ProtocolManager.RtpProtocol.SendRtpCommand(
                "DORBETEC.GetStringParameter 20", this.RtpTimeout);
            temp = new Regex("^\"").Replace(temp, string.Empty);
            temp = new Regex("\"$").Replace(temp, string.Empty);
            return temp;
        }

        public string GetFirmwarePackageVersion()
        {
            string temp = this.ProtocolManager.RtpProtocol.SendRtpCommand(
                "DORBETEC.GetStringParameter 0", this.RtpTimeout);
            temp = new Regex("^\"").Replace(temp, string.Empty);
            temp = new Regex("\"$").Replace(temp, string.Empty);
            return temp;
        }

        public string GetMacAddress()
        {
             // This uses a dedicated command rather than a string parameter, but its reply is
             // stripped of its surrounding quotes the same way.
             string temp = this.ProtocolManager.RtpProtocol.SendRtpCommand(
                "DORBETEC.I2C5200_EEPROM_GetMacAddress", this.RtpTimeout);
            temp = new Regex("^\"").Replace(temp, string.Empty);
            temp = new Regex("\"$").Replace(temp, string.Empty);
            return temp;
        }


    }
}
