// Stand-in for ComDLL: one device, its identity, parameters and error log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using ComDLL.Connection;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Uss;

namespace ComDLL.Device
{
    /// <summary>
    /// One device: its identity, its parameters and its error log.
    /// </summary>
    public class Device : IDevice
    {
        private DeviceParameterCollection parameters;

        /// <summary>
        /// Initializes a new instance talking through the protocol manager.
        /// </summary>
        public Device(IProtocolManager protocolManager)
        {
            ProtocolManager = protocolManager;
            Properties = new DeviceProperties(this);
        }

        /// <inheritdoc />
        public IProtocolManager ProtocolManager { get; }

        /// <inheritdoc />
        public DeviceProperties Properties { get; }

        /// <summary>
        /// The reply timeout of parameter accesses, in milliseconds.
        /// </summary>
        private const int ParameterTimeout = 5000;

        /// <summary>
        /// Gets the device's parameter descriptions; read from the device on first use.
        /// </summary>
        public DeviceParameterCollection Parameters => parameters ?? (parameters = new DeviceParameterCollection(ReadParameterDescriptions()));

        private LineConnection Link => ((ProtocolManager)ProtocolManager).Connection;

        /// <inheritdoc />
        public void Connect()
        {
            ProtocolManager.GetConnection().Connect();
        }

        /// <summary>
        /// Opens the link, asks the device for its serial number and, if asked, reads the parameter
        /// descriptions. Returns false, with the link closed, when the device does not answer.
        /// </summary>
        public bool Connect(bool readParameters)
        {
            try
            {
                Connect();
                _ = Properties.SerialNumber;
                if (readParameters)
                {
                    parameters = new DeviceParameterCollection(ReadParameterDescriptions());
                }

                return true;
            }
            catch (Exception ex) when (ex is SocketException || ex is TimeoutException || ex is UssNoReplyException)
            {
                Disconnect();
                return false;
            }
        }

        /// <inheritdoc />
        public void Disconnect()
        {
            ProtocolManager.GetConnection().Disconnect();
        }

        /// <summary>
        /// Reads one element of a parameter from the device.
        /// </summary>
        public ParameterValue ReadParameterValue(ushort parameterNumber, ushort index)
        {
            DeviceParameter parameter;
            if (!Parameters.ParametersList.TryGetValue(parameterNumber, out parameter))
            {
                throw new UssException("Unknown parameter " + parameterNumber, null);
            }

            string raw = Uss(string.Format(CultureInfo.InvariantCulture, "COMDLL.Read {0},{1}", parameterNumber, index), ParameterTimeout);
            return new SimpleParameterValue(parameter, index) { Value = parameter.Parse(raw) };
        }

        /// <summary>
        /// Writes the value (converted to the parameter's type) to the device and keeps the value the
        /// device stored. Throws <see cref="UssException"/> when the device refuses it.
        /// </summary>
        public void WriteParameterValue(ParameterValue value, int timeoutMs)
        {
            var simple = (SimpleParameterValue)value;
            object typed = simple.Parameter.Convert(simple.Value);
            string raw = Uss(string.Format(CultureInfo.InvariantCulture, "COMDLL.Write {0},{1},{2}", value.ParameterNumber, value.Index, DeviceParameter.Format(typed)), timeoutMs);
            simple.Value = simple.Parameter.Parse(raw);
        }

        /// <summary>
        /// Sends a password; the device unlocks the level it belongs to. Throws <see cref="UssException"/>
        /// (from ChangePwe) when the device knows no such password.
        /// </summary>
        public void SetPassword(uint password)
        {
            ChangePwe(password);
        }

        /// <summary>
        /// Reads the newest entries of the device's error log, newest first.
        /// </summary>
        public IEnumerable<DeviceError> GetLastErrors(int count)
        {
            string raw = ProtocolManager.RtpProtocol.SendRtpCommand("COMDLL.GetLastErrors " + count.ToString(CultureInfo.InvariantCulture));
            return Records(raw).Select(f => new DeviceError
            {
                Date = DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ErrorCode = int.Parse(f[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                ErrorName = f[2],
                ErrorType = int.Parse(f[3], CultureInfo.InvariantCulture),
                DeviceStateBeforeError = int.Parse(f[4], CultureInfo.InvariantCulture),
                ShortValue = int.Parse(f[5], CultureInfo.InvariantCulture),
                LongValue = long.Parse(f[6], CultureInfo.InvariantCulture)
            }).ToList();
        }

        internal string ReadStringParameter(int number)
        {
            return ProtocolManager.RtpProtocol.CallSpecialFunction<string>("DORBETEC.GetStringParameter {0}", number);
        }

        private static IEnumerable<string[]> Records(string raw)
        {
            return raw.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split(';'));
        }

        private IEnumerable<DeviceParameter> ReadParameterDescriptions()
        {
            return Records(Uss("COMDLL.Describe", ParameterTimeout)).Select(DeviceParameter.FromDescription).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangePwe(uint password)
        {
            try
            {
                Link.Request("COMDLL.Password " + password.ToString(CultureInfo.InvariantCulture), ParameterTimeout);
            }
            catch (DeviceReplyException ex)
            {
                throw new UssException(ex.Message, ex);
            }
            catch (TimeoutException ex)
            {
                throw new UssNoReplyException(ex.Message, ex);
            }
        }

        private string Uss(string request, int timeoutMs)
        {
            try
            {
                return Link.Request(request, timeoutMs);
            }
            catch (DeviceReplyException ex)
            {
                throw new UssException(ex.Message, ex);
            }
            catch (TimeoutException ex)
            {
                throw new UssNoReplyException(ex.Message, ex);
            }
        }
    }
}
