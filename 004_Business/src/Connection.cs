using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using Business.Constants;
using Business.DeviceCapabilities;
using Business.Exceptions;
using Business.Managers;
using ComDLL.Connection;
using ComDLL.Device;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Rtp;
using ComDLL.Protocols.Uss;
using log4net;

namespace Business
{
    /// <summary>
    /// The program's session with one inverter: how to reach it, the device once connected, and
    /// its identity. Other files add the services that run on it.
    /// </summary>
    public partial class Connection
    {
        private const ushort RateOfChangeParameterNumber = 399;

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The connection opened last; parameter adapters read through it.
        /// </summary>
        public static Connection Current { get; private set; }

        /// <summary>
        /// Whether connections speak USS (addressed with UssAddress) rather than plain RTP.
        /// </summary>
        public static bool UseStandard { get; set; }

        /// <summary>IP address or host name of the inverter.</summary>
        public string IPAddress { get; set; }

        public ushort TcpPort { get; set; }

        /// <summary>The inverter's RS485 (USS) bus address.</summary>
        public byte UssAddress { get; set; }

        /// <summary>Whether to connect through a serial port rather than TCP.</summary>
        public bool UseCom { get; set; }

        public string ComPort { get; set; }

        /// <summary>
        /// The connected device.
        /// </summary>
        public Device Inverter { get; set; }

        public bool IsApplicationConnectedToInverter { get; set; }

        public string FirmwarePackageVersion { get; private set; }

        /// <summary>The device type code, e.g. "802R020".</summary>
        public string DeviceType { get; private set; }

        public string SerialNumber { get; private set; }

        /// <summary>Called when a connection has been opened.</summary>
        public Action ConnectHandler { get; set; }

        /// <summary>Called when the connection has been closed.</summary>
        public Action DisconnectHandler { get; set; }

        /// <summary>
        /// Raised when the connection was found lost.
        /// </summary>
        public event EventHandler DisconnectOnError;

        /// <summary>
        /// Opens the connection, reads the identity and the parameter list and checks the firmware
        /// (FirmwareManager flags). A device that cannot be reached gives BusinessConnectException;
        /// a firmware older than the program supports gives CompatibilityException
        /// (Update_Incompatible); any other firmware it does not support gives the FirmwareManager
        /// exceptions.
        /// </summary>
        public void Connect()
        {
            SetConnectionDetails();
            try
            {
                var protocolManager = UseCom
                    ? ConnectionManager.Instance.GetProtocolManager(UssAddress, ComPort)
                    : UseStandard
                        ? ConnectionManager.Instance.GetProtocolManager(UssAddress, IPAddress, TcpPort)
                        : ConnectionManager.Instance.GetProtocolManager(IPAddress, TcpPort);
                Inverter = new Device(protocolManager);
                Inverter.Connect();
                DeviceType = Inverter.Properties.DeviceType;
                SerialNumber = Inverter.Properties.SerialNumber;
                FirmwarePackageVersion = Inverter.Properties.FirmwareVersion.PackageVersion;
                string srFirmwareVersion = protocolManager.RtpProtocol.CallSpecialFunction<string>(RtpCommands.GetFirmwareVersion);
                DeviceParameter rateOfChange;
                Inverter.Parameters.ParametersList.TryGetValue(RateOfChangeParameterNumber, out rateOfChange);
                FirmwareManager.CheckFirmware(FirmwarePackageVersion, srFirmwareVersion, DeviceType, rateOfChange);
                ReportParametersRead();
            }
            catch (Exception exception) when (exception is SocketException || exception is TimeoutException || exception is IOException
                                              || exception is RtpException || exception is UssException || exception is UnauthorizedAccessException
                                              || exception is ArgumentException)
            {
                Log.Error("Unable to connect to " + ConnectionDetailsString, exception);
                Inverter?.Disconnect();
                throw new BusinessConnectException("Unable to connect to " + ConnectionDetailsString, exception);
            }
            catch (MinimumSupportedFirmwareException exception)
            {
                // The firmware is older than the program supports: the same finding that the scan
                // reports as DeviceCompatibility.Old.
                Log.Warn("Device firmware too old", exception);
                Inverter.Disconnect();
                throw new CompatibilityException(DeviceCompatibility.Update_Incompatible);
            }
            catch (BusinessExceptionBase)
            {
                Inverter.Disconnect();
                throw;
            }

            Log.InfoFormat("Connected to {0} {1} ({2})", DeviceType, SerialNumber, FirmwarePackageVersion);
            Current = this;
            IsApplicationConnectedToInverter = true;
            ConnectHandler?.Invoke();
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Disconnect()
        {
            Inverter?.Disconnect();
            // Cleared before the handler runs, so that the handler sees a deliberate disconnect
            // and does not report it as a lost connection.
            IsApplicationConnectedToInverter = false;
            DisconnectHandler?.Invoke();
        }

        /// <summary>
        /// Tells the listeners of DisconnectOnError that the connection was found lost.
        /// </summary>
        public void NotifyDisconnect()
        {
            DisconnectOnError?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lets the device write each changed parameter to its flash at once again.
        /// </summary>
        public void EnableSRAutoFlush()
        {
            Inverter.ProtocolManager.RtpProtocol.SendRtpCommand(RtpCommands.EnableSRAutoFlush);
        }

        /// <summary>
        /// Makes the device keep changed parameters in memory until auto-flush is enabled again.
        /// </summary>
        public void DisableSRAutoFlush()
        {
            Inverter.ProtocolManager.RtpProtocol.SendRtpCommand(RtpCommands.DisableSRAutoFlush);
        }

        /// <summary>
        /// Writes the long-term parameters to the device's flash.
        /// </summary>
        public void PersistLTParameters()
        {
            try
            {
                Inverter.ProtocolManager.RtpProtocol.SendRtpCommand(RtpCommands.RtpCommandPersistParameters);
            }
            catch (RtpException exception)
            {
                throw new ParametersPersistLtException(exception);
            }
        }
    }
}
