using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Business.Constants;
using Business.DeviceCapabilities;
using Business.Entities;
using Business.Enums;
using Business.Exceptions;
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Rtp;

namespace Business
{
    /// <summary>
    /// The services that run on the connection: compatibility, self-test, country, capabilities,
    /// reboot, portal and participant data.
    /// </summary>
    public partial class Connection
    {
        /// <summary>The country code parameter (index 0; index 1 is the grid code), as the main window's CountryViewModel reads it.</summary>
        internal const ushort CountryCodeParameterNumber = 600;

        private const ushort FaultRideThroughParameterNumber = 181;
        private const ushort InverterNameStringParameter = 19;
        private const string PortalDateFormat = "d.M.yyyy H:m:s";
        private const string GetCommandList = "DORBETEC.GetCommandList";
        private const string GetDeviceCapabilities = "DORBETEC.GetDeviceCapabilities";

        private static readonly XmlSerializer SelftestAnswerSerializer = new XmlSerializer(typeof(SelftestAnswer));

        private RtpProtocol Rtp
        {
            get { return Inverter.ProtocolManager.RtpProtocol; }
        }

        /// <summary>
        /// Tells whether the program supports the device, from its type and firmware (the firmware
        /// check of Connect, which also sets the FirmwareManager flags).
        /// </summary>
        public DeviceCompatibility GetDeviceCompatibility()
        {
            try
            {
                FirmwareManager.CheckFirmware(Inverter.Properties.FirmwareVersion.PackageVersion, Rtp.CallSpecialFunction<string>(RtpCommands.GetFirmwareVersion),
                    Inverter.Properties.DeviceType, null);
                return DeviceCompatibility.Compatible;
            }
            catch (MinimumSupportedFirmwareException)
            {
                return DeviceCompatibility.Old;
            }
            catch (BusinessExceptionBase)
            {
                return DeviceCompatibility.Unsupported;
            }
        }

        /// <summary>
        /// Starts the self-tests given by number (none: all). Throws InvalidOperationException when the
        /// reply is no self-test answer.
        /// </summary>
        public SelftestAnswer SelftestStart(params int[] param)
        {
            return ReadSelftestAnswer(string.Format(CultureInfo.InvariantCulture, RtpCommands.RtpCommandSelftestStart, string.Join(",", param ?? new int[0])));
        }

        /// <summary>
        /// Reads the state of the running self-tests. Throws InvalidOperationException when the reply
        /// is no self-test answer.
        /// </summary>
        public SelftestAnswer SelftestUpdate()
        {
            return ReadSelftestAnswer(RtpCommands.RtpCommandSelftestUpdate);
        }

        /// <summary>
        /// Reads the inverter's name.
        /// </summary>
        public string ReadInverterName()
        {
            return Rtp.CallSpecialFunction<string>("DORBETEC.GetStringParameter {0}", InverterNameStringParameter);
        }

        /// <summary>
        /// Loads the device's country list into the CountryRepository.
        /// </summary>
        internal void ReadCountries()
        {
            CountryManager.InitCountries(Rtp.CallSpecialFunction<string>(RtpCommands.RtpCommandCountryData));
        }

        /// <summary>
        /// Reads the device's country code.
        /// </summary>
        internal int ReadCountryCode()
        {
            return (int)ParameterManager.ReadInverterParameter(this, CountryCodeParameterNumber);
        }

        /// <summary>
        /// Reads the name of the device's country from its country list; null when the country code
        /// names no country of the list.
        /// </summary>
        public string ReadCountryName()
        {
            ReadCountries();
            return CountryManager.GetCountryName(ReadCountryCode());
        }

        /// <summary>
        /// Tells whether the device's country code is one of its country list.
        /// </summary>
        public bool IsCountryCodeSet()
        {
            return ReadCountryName() != null;
        }

        /// <summary>
        /// Reads the RTP commands the device knows.
        /// </summary>
        public List<string> GetCommands()
        {
            return ReadList(GetCommandList).ToList();
        }

        /// <summary>
        /// Reads the country settings (monitoring and derating functions) active on the device.
        /// </summary>
        public List<CountrySettings> ReadDeviceCapabilities()
        {
            return ReadList(GetDeviceCapabilities).Select(s => (CountrySettings)int.Parse(s, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// Tells whether the device has fault ride-through switched on.
        /// </summary>
        public bool CheckFRT()
        {
            return Inverter.Parameters.ParametersList.ContainsKey(FaultRideThroughParameterNumber)
                && ParameterManager.ReadInverterParameter(this, FaultRideThroughParameterNumber) != 0;
        }

        /// <summary>
        /// Tells the device to reboot.
        /// </summary>
        public void RebootInverter()
        {
            Rtp.SendRtpCommand(RtpCommands.RtpCommandRebootInverter);
        }

        /// <summary>
        /// Removes the device's error log entries dated in the future.
        /// </summary>
        public void DeleteFutureTimes(int timeoutMs)
        {
            Rtp.SendRtpCommand(RtpCommands.KillAllFutureTimes, timeoutMs);
        }

        /// <summary>
        /// Reads when data was last sent to the portal; FormatException when the device's date is no date.
        /// </summary>
        public DateTime GetLastDateData()
        {
            return ReadPortalDate(RtpCommands.RtpCommandGetLastDate);
        }

        /// <summary>
        /// Reads when errors were last sent to the portal.
        /// </summary>
        public DateTime GetLastDateError()
        {
            return ReadPortalDate(RtpCommands.RtpCommandGetLastError);
        }

        /// <summary>
        /// Reads when participant (GAK) data was last sent to the portal.
        /// </summary>
        public DateTime GetLastDateGAK()
        {
            return ReadPortalDate(RtpCommands.RtpCommandGetLastGAKData);
        }

        /// <summary>
        /// Sets the date from which data is sent to the portal.
        /// </summary>
        public void SetSendDataDate(DateTime date)
        {
            WritePortalDate(RtpCommands.RtpCommandSetSendData, date);
        }

        /// <summary>
        /// Sets the date from which errors are sent to the portal.
        /// </summary>
        public void SetSendErrorDate(DateTime date)
        {
            WritePortalDate(RtpCommands.RtpCommandSetSendError, date);
        }

        /// <summary>
        /// Sets the date from which participant (GAK) data is sent to the portal.
        /// </summary>
        public void SetSendGAKDataDate(DateTime date)
        {
            WritePortalDate(RtpCommands.RtpCommandSetSendGAKData, date);
        }

        /// <summary>
        /// Runs the portal test function; true when the device sent the test message.
        /// </summary>
        public bool SendPortalTestFunction()
        {
            return Rtp.CallSpecialFunction<int>(RtpCommands.RtpCommandPortalTest) == 1;
        }

        /// <summary>
        /// Reads the participants (SCBs) known to the device, as XML.
        /// </summary>
        public string GetParticipantOverviewData()
        {
            return Rtp.CallSpecialFunction<string>(RtpCommands.RtpCommandParticipantOverviewData);
        }

        /// <summary>
        /// Starts the participant (SCB) scan; the reply is XML.
        /// </summary>
        public string StartSCBsScanProcess()
        {
            return Rtp.CallSpecialFunction<string>(RtpCommands.RtpCommandParticipantScanStart);
        }

        /// <summary>
        /// Reads the state of the participant (SCB) scan, as XML.
        /// </summary>
        public string UpdateSCBsScanProcess()
        {
            return Rtp.CallSpecialFunction<string>(RtpCommands.RtpCommandParticipantScanUpdate);
        }

        /// <summary>
        /// Sends the stored service password, which the participant scan needs.
        /// </summary>
        public void SetPasswordSP()
        {
            uint password;
            if (PasswordRepository.Instance.Passwords.TryGetValue(PasswordLevel.Service, out password))
            {
                Inverter.SetPassword(password);
            }
        }

        private SelftestAnswer ReadSelftestAnswer(string command)
        {
            using (var reader = new StringReader(Rtp.SendRtpCommand(command)))
            {
                return (SelftestAnswer)SelftestAnswerSerializer.Deserialize(reader);
            }
        }

        private IEnumerable<string> ReadList(string command)
        {
            return Rtp.SendRtpCommand(command).Trim('{', '}').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private DateTime ReadPortalDate(string command)
        {
            return DateTime.ParseExact(Rtp.CallSpecialFunction<string>(command), PortalDateFormat, CultureInfo.InvariantCulture);
        }

        private void WritePortalDate(string command, DateTime date)
        {
            Rtp.SendRtpCommand(command + ",\"" + date.ToString(PortalDateFormat, CultureInfo.InvariantCulture) + "\"");
        }
    }
}
