// Stand-in for ComDLL: one TCP link to a device, one text line per request and per reply.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using ComDLL.ConnectionSettings;

namespace ComDLL.Connection
{
    /// <summary>
    /// A TCP link to a device. A request is one line; the reply is one line starting with
    /// "OK ", "ERR " or "NOREPLY".
    /// </summary>
    internal class TcpConnection : LineConnection
    {
        private readonly EthernetConnectionSettings settings;
        private readonly object sync = new object();
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        /// <summary>
        /// Initializes a new instance for the given settings.
        /// </summary>
        public TcpConnection(EthernetConnectionSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The time allowed to open the link, in milliseconds.
        /// </summary>
        private const int ConnectTimeout = 5000;

        /// <summary>
        /// Gets whether the link is open.
        /// </summary>
        public bool IsConnected => client != null && client.Connected;

        /// <inheritdoc />
        public override void Connect()
        {
            lock (sync)
            {
                if (IsConnected)
                {
                    return;
                }

                var newClient = new TcpClient();
                try
                {
                    var task = newClient.ConnectAsync(settings.IpAddress, settings.Port);
                    if (!task.Wait(ConnectTimeout))
                    {
                        throw new TimeoutException("No answer from " + settings.IpAddress + ":" + settings.Port);
                    }
                }
                catch (AggregateException ex) when (ex.InnerException != null)
                {
                    newClient.Dispose();
                    throw ex.InnerException;
                }
                catch
                {
                    newClient.Dispose();
                    throw;
                }

                client = newClient;
                var stream = client.GetStream();
                reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            }
        }

        /// <inheritdoc />
        public override void Disconnect()
        {
            lock (sync)
            {
                client?.Dispose();
                client = null;
            }
        }

        /// <summary>
        /// Sends one request and returns the reply. Throws <see cref="DeviceReplyException"/> when the
        /// device refuses it, <see cref="TimeoutException"/> when it does not answer in time and
        /// <see cref="SocketException"/> when the link is down.
        /// </summary>
        public override string Request(string request, int timeoutMs)
        {
            lock (sync)
            {
                if (!IsConnected)
                {
                    throw new SocketException((int)SocketError.NotConnected);
                }

                string line;
                try
                {
                    client.ReceiveTimeout = timeoutMs;
                    var prefix = settings.UseUssProtocol ? "@" + settings.UssAddress + " " : string.Empty;
                    writer.WriteLine(prefix + request);
                    line = reader.ReadLine();
                }
                catch (IOException ex)
                {
                    client.Dispose();
                    client = null;
                    var socketError = ex.InnerException as SocketException;
                    if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut)
                    {
                        throw new TimeoutException("No reply to " + request, ex);
                    }

                    throw socketError ?? new SocketException((int)SocketError.ConnectionReset);
                }

                if (line == null)
                {
                    client.Dispose();
                    client = null;
                    throw new SocketException((int)SocketError.ConnectionReset);
                }

                return Payload(line, request);
            }
        }
    }
}
