/*
 * Scans a range of IPv4 addresses for inverters. ScanRange checks the bounds, then runs
 * ScanSingleIp in parallel over the addresses from Iterate. Each probe pings its address, connects
 * to read the serial, type code, name and compatibility, drops invalid or PMU answers, and raises
 * IpScanned for each inverter it finds. One CancellationTokenSource is shared by the loop and
 * every probe, and ForceStopScan cancels it.
 */
using Business.Constants;
using ComDLL.Device;
using ComDLL.Protocols.Rtp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Business.DeviceCapabilities;
using Business.Entities;
using log4net;
using ComDLL.Connection;

namespace Business.InverterScan
{
    public class ScanService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Replaced at the start of each ScanRange, so a ForceStopScan call made before a scan
        /// begins does not stop that scan.
        /// </summary>
        private CancellationTokenSource cancelSource;
        private NetworkService networkService;
        /// <summary>
        /// Raised on Parallel.ForEach worker threads, so handlers can run concurrently and must not
        /// assume the caller's thread.
        /// </summary>
        public event IpScannedEvent IpScanned;

        public event ScanCompletedEvent ScanCompleted;

        /// <summary>
        /// When set, probes use the USS protocol on every port except
        /// InverterConstants.RtpOnlyPort.
        /// </summary>
        public bool UseUSS
        {
            get;
            set;
        }

        public ScanService()
        {
            cancelSource = new CancellationTokenSource();
            networkService = new NetworkService();
        }

        public void ForceStopScan()
        {
            cancelSource.Cancel();
        }

        /// <summary>
        /// Blocks until the whole range has been processed. Both bounds must be valid addresses
        /// with start not above end, or ArgumentException is thrown; equal bounds scan a single
        /// address. Cancellation ends the call with an exception, so ScanCompleted is raised only
        /// when the range is walked to its end.
        /// </summary>
        public void ScanRange(string startIp, string endIp, ushort port)
        {
            Log.InfoFormat("SCAN STARTED: [{0} - {1}] : {2}", startIp, endIp, port);

            cancelSource = new CancellationTokenSource();
            if (!networkService.IsValidIpAddress(startIp))
            {
                throw new ArgumentException("StartIp is not a valid IP address");
            }

            if (!networkService.IsValidIpAddress(endIp))
            {
                throw new ArgumentException("EndIp is not a valid IP address");
            }

            if (networkService.IsGreaterThan(startIp, endIp))
            {
                throw new ArgumentException("Scan aborted because start IP is smaller than end IP");
            }

            var loopResult = new ParallelOptions { CancellationToken = cancelSource.Token };
            // Iterate is lazy, so addresses are produced as workers ask for them rather than
            // listed up front.
            Parallel.ForEach<string>(Iterate(startIp, endIp), loopResult, ipAddress =>
            {
                CancellationToken cancelToken = cancelSource.Token;

                if (cancelToken.IsCancellationRequested)
                {
                    Log.Info("SCAN CANCELLED.");
                    cancelSource.Token.ThrowIfCancellationRequested();
                }

                ScanSingleIp(ipAddress, port);
            });

            OnScanCompleted();
            Log.InfoFormat("SCAN FINISHED.");
        }

        protected void OnIpScanned(InverterConnectionDetails connectionDetails, InverterInformation inverterInfo)
        {
            if (IpScanned != null)
            {
                IpScanned(this, new IpScannedEventArgs(connectionDetails, inverterInfo));
            }
        }

        protected void OnScanCompleted()
        {
            if (ScanCompleted != null)
            {
                ScanCompleted(this, new EventArgs());
            }
        }

        private IEnumerable<string> Iterate(string from, string to)
        {
            var next = from;
            while (!next.Equals(to))
            {
                yield return next;
                next = networkService.GetNextIpAddress(next);
            }

            yield return to;
        }

        private void ScanSingleIp(string ipAddress, ushort port)
        {
            Log.DebugFormat("Individual scan started for {0}:{1}", ipAddress, port);

            // USS is never used on the RTP-only port, whatever UseUSS says, and the USS bus
            // address here is always 0.
            var useUss = UseUSS && port != InverterConstants.RtpOnlyPort;
            var connectionDetails = new InverterConnectionDetails(ipAddress, port, 0, useUss);

            if (cancelSource.Token.IsCancellationRequested)
            {
                Log.DebugFormat("Individual scan canceled for {0}:{1}", ipAddress, port);
                cancelSource.Token.ThrowIfCancellationRequested();
            }

            // Hosts that don't answer the ping are skipped before any protocol connection is
            // attempted.
            if (!networkService.TryPingInverter(ipAddress))
            {
                return;
            }

            
            var inverterInfo = ReadInverterInformation(connectionDetails);

            // A null result means reading failed and was logged. IsDetectionValid also ensures a
            // non-empty type code before the regex below runs.
            if (inverterInfo == null || !IsDetectionValid(inverterInfo))
                return;

            // Type codes starting with 9 are treated as PMU and dropped.
            var match = new Regex("^9");
            if (match.IsMatch(inverterInfo.InverterTypeCode))
            {
                Log.Warn(string.Format("{0}:{1}[Type:{2}][Serial:{3}] discarded as PMU", connectionDetails.IpAddress, connectionDetails.Port, inverterInfo.InverterType, inverterInfo.Serial));
                // discard PMU devices from scan
                return;
            }

            // Checked again because reading the device can take a long time; a cancel during that
            // read stops the event from being raised.
            if (cancelSource.Token.IsCancellationRequested)
            {
                Log.DebugFormat("Individual scan canceled for {0}:{1}", ipAddress, port);
                cancelSource.Token.ThrowIfCancellationRequested();
            }

            OnIpScanned(connectionDetails, inverterInfo);

            Log.DebugFormat("Inverter detected {0}:{1}.", ipAddress, port);
        }

        /// <summary>
        /// Rejects answers whose type code equals the serial, or where either one is blank or holds
        /// anything other than ASCII letters and digits; e.g. serial "AB12" passes and "AB-12"
        /// fails.
        /// </summary>
        private bool IsDetectionValid(InverterInformation inverterInfo)
        {
            if (inverterInfo.InverterTypeCode == inverterInfo.Serial)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(inverterInfo.InverterTypeCode) || !Regex.IsMatch(inverterInfo.InverterTypeCode, "^[a-zA-Z0-9]+$"))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(inverterInfo.Serial) || !Regex.IsMatch(inverterInfo.Serial, "^[a-zA-Z0-9]+$"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when connecting or reading fails with a socket, timeout or RTP error, or
        /// when the host name is rejected; other argument errors are rethrown. Once a connection
        /// object exists, Disconnect runs even if connecting or reading throws.
        /// </summary>
        private InverterInformation ReadInverterInformation(InverterConnectionDetails connectionDetails)
        {
            InverterInformation inverterInformation = null;

            try
            {
                var protocol = GetInverter(connectionDetails);
                var inverter = new ComDLL.Device.Device(protocol);
                var connection = inverter.ProtocolManager.GetConnection();

                try
                {
                    connection.Connect();
                    string name = null;
                    var serial = inverter.Properties.SerialNumber;
                    var inverterTypeCode = inverter.Properties.DeviceType;

                    // A Connection wrapper with an empty ConnectHandler is built only to run
                    // GetDeviceCompatibility against the device that is already connected.
                    var baseConnection = new Connection();
                    baseConnection.Inverter = inverter;
                    baseConnection.ConnectHandler = () => { };

                    DeviceCompatibility compatibility = baseConnection.GetDeviceCompatibility();

                    // A failed name read is only logged; the record is still built, with
                    // InverterType left null.
                    try
                    {
                        name = inverter.ProtocolManager.RtpProtocol.CallSpecialFunction<string>(
                          "DORBETEC.GetStringParameter {0}", (ushort)19);
                    }
                    catch (RtpException ex)
                    {

                        Log.Info($"Discovered incompatible inverter @{connectionDetails.IpAddress}", ex);
                    }

                    inverterInformation = new InverterInformation()
                    {
                        Serial = serial,
                        InverterType = name,
                        InverterTypeCode = inverterTypeCode,
                        Compatibility = compatibility
                    };
                }
                finally
                {
                    connection.Disconnect();
                }
            }
            catch (SocketException ex)
            {
                Log.Warn(ex);
            }
            catch (TimeoutException ex)
            {
                Log.Warn(ex);
            }
            catch (RtpException ex)
            {
                Log.Warn(ex);
            }
            catch (ArgumentException ex)
            {
                if(ex.ParamName == "hostNameOrAddress"){
                    Log.Warn("Invalid IP address or host name", ex);
                }
                else{
                    throw ex;
                }
            }

            return inverterInformation;
        }

        /// <summary>
        /// Uses the USS overload with the bus address when UseUssProtocol is set, and the plain IP
        /// and port overload otherwise; the result is an IProtocolManager from the
        /// ConnectionManager singleton.
        /// </summary>
        private IProtocolManager GetInverter(InverterConnectionDetails connectionDetails)
        {
            IProtocolManager protocolHandler = null;
            if (connectionDetails.UseUssProtocol)
            {
                protocolHandler = ConnectionManager.Instance.GetProtocolManager(connectionDetails.UssAddress, connectionDetails.IpAddress, connectionDetails.Port);
            }
            else
            {
                protocolHandler = ConnectionManager.Instance.GetProtocolManager(connectionDetails.IpAddress, connectionDetails.Port);
            }

            return protocolHandler;
        }
    }
}
