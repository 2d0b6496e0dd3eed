using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Business.Constants;
using ComDLL.ConnectionSettings;
using ComDLL.Protocols.Rtp;
using log4net;
using MultiMelriTro.EventArguments;

namespace MultiMelriTro.Connect
{
    /// <summary>
    /// Scans an address range (or one URL) for inverters and reports each address found or not found.
    /// </summary>
    public class ScanManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Time allowed for each identity read while scanning, in milliseconds.
        /// </summary>
        private const int ScanRtpTimeout = 5000;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ScanManager()
        {
            CancelSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Occurs when an inverter answered at an address.
        /// </summary>
        public event EventHandler<IpScannedEventArgs> IpScanned;

        /// <summary>
        /// Occurs when no inverter answered at an address.
        /// </summary>
        public event EventHandler<IpScannedEventArgs> IpScannedFailed;

        /// <summary>
        /// Occurs when a scan starts.
        /// </summary>
        public event EventHandler ScanStarted;

        /// <summary>
        /// Occurs when a scan has ended.
        /// </summary>
        public event EventHandler ScanCompleted;

        /// <summary>
        /// Gets the source that cancels the scan.
        /// </summary>
        public CancellationTokenSource CancelSource { get; private set; }

        /// <summary>
        /// Raises ScanStarted.
        /// </summary>
        public void OnScanStarted()
        {
            ScanStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises ScanCompleted.
        /// </summary>
        public void OnScanCompleted()
        {
            ScanCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Scans every address from startIp to endIp (both included) on the port, in parallel, until
        /// done or cancelled. Throws ArgumentException when an address is no IPv4 address or the
        /// range runs backwards.
        /// </summary>
        public void ScanRange(string startIp, string endIp, ushort port)
        {
            var start = InverterConnectionManager.ParseIpv4(startIp);
            var end = InverterConnectionManager.ParseIpv4(endIp);
            if (start == null || end == null || InverterConnectionManager.IsGreaterThan(startIp, endIp))
            {
                throw new ArgumentException("Invalid IP range " + startIp + " - " + endIp);
            }

            Log.InfoFormat("Scan started: [{0} - {1}] : {2}", start, end, port);
            try
            {
                var options = new ParallelOptions { CancellationToken = CancelSource.Token };
                Parallel.ForEach(Iterate(start.ToString(), end.ToString()), options, ip => ScanAddress(ip, port));
            }
            catch (OperationCanceledException)
            {
                Log.Info("Scan cancelled.");
            }
        }

        /// <summary>
        /// Looks for an inverter at the host name or address given as URL.
        /// </summary>
        public void ScanUrl(string url, ushort port)
        {
            ScanAddress(url.Trim(), port);
        }

        private static IEnumerable<string> Iterate(string from, string to)
        {
            var networkService = new Business.InverterScan.NetworkService();
            var next = from;
            while (!next.Equals(to))
            {
                yield return next;
                next = networkService.GetNextIpAddress(next);
            }

            yield return to;
        }

        private void ScanAddress(string address, ushort port)
        {
            var settings = new EthernetConnectionSettings { IpAddress = address, Port = port };
            InverterInformation info = ReadInverter(settings);
            var handler = info == null ? IpScannedFailed : IpScanned;
            handler?.Invoke(this, new IpScannedEventArgs(settings, info));
        }

        /// <summary>
        /// Reads serial, type and SR firmware version of the inverter; null when none answers or it reports no
        /// serial or type.
        /// </summary>
        private InverterInformation ReadInverter(EthernetConnectionSettings settings)
        {
            CancelSource.Token.ThrowIfCancellationRequested();
            var device = InverterConnectionManager.GetInverter(settings);
            device.RtpTimeout = ScanRtpTimeout;
            if (!device.Connect(false))
            {
                return null;
            }

            try
            {
                // FirmwareVersion holds the SR firmware version, which the save reads to tell old from new firmware.
                var info = new InverterInformation
                {
                    Serial = device.SerialNumber,
                    InverterType = device.DeviceType,
                    FirmwareVersion = device.ProtocolManager.RtpProtocol.CallSpecialFunction<string>(RtpCommands.GetFirmwareVersion)
                };
                return string.IsNullOrWhiteSpace(info.Serial) || string.IsNullOrWhiteSpace(info.InverterType) ? null : info;
            }
            catch (Exception ex) when (ex is RtpException || ex is TimeoutException || ex is IOException || ex is SocketException)
            {
                Log.Warn("No inverter identity at " + settings.IpAddress, ex);
                return null;
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}
