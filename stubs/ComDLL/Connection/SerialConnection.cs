// Stand-in for ComDLL: one serial (RS485) link to a device, one text line per request and per reply.
using System;
using System.IO.Ports;
using System.Text;
using ComDLL.ConnectionSettings;

namespace ComDLL.Connection
{
    /// <summary>
    /// A serial link to a device at the stand-in's fixed speed (9600 baud, 8N1). A request is one
    /// line addressed to the device's USS address ("@address request"); the reply is one line as
    /// over TCP.
    /// </summary>
    internal class SerialConnection : LineConnection
    {
        private const int BaudRate = 9600;
        private readonly SerialConnectionSettings settings;
        private readonly SerialPort port;

        /// <summary>
        /// Initializes a new instance for the given settings.
        /// </summary>
        public SerialConnection(SerialConnectionSettings settings)
        {
            this.settings = settings;
            port = new SerialPort(settings.PortName, BaudRate) { NewLine = "\n", Encoding = new UTF8Encoding(false) };
        }

        /// <summary>
        /// Opens the port; throws IOException, UnauthorizedAccessException or ArgumentException when it
        /// cannot be opened.
        /// </summary>
        public override void Connect()
        {
            lock (port)
            {
                if (!port.IsOpen)
                {
                    port.Open();
                }
            }
        }

        /// <inheritdoc />
        public override void Disconnect()
        {
            lock (port)
            {
                port.Close();
            }
        }

        /// <inheritdoc />
        public override string Request(string request, int timeoutMs)
        {
            lock (port)
            {
                port.ReadTimeout = timeoutMs;
                // A reply that came after its request timed out must not answer this one.
                port.DiscardInBuffer();
                port.WriteLine("@" + settings.UssAddress + " " + request);
                return Payload(port.ReadLine(), request);
            }
        }
    }
}
