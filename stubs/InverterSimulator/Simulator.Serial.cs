// Stand-in for the inverter: its serial (RS485) port, answering the same request lines as over TCP.
using System;
using System.IO.Ports;
using System.Threading;

namespace InverterSimulator
{
    public partial class Simulator
    {
        /// <summary>
        /// Serves the inverter on a serial device (e.g. "COM4", or one end of a pseudo-terminal pair) at
        /// the ComDLL stand-in's fixed speed (9600 baud, 8N1) until the result is disposed: each request
        /// line is answered as over TCP, so requests for another USS address get "NOREPLY".
        /// </summary>
        public IDisposable ServeSerial(string device)
        {
            var port = new SerialPort(device, 9600);
            port.Open();
            new Thread(() => Serve(port.BaseStream)) { IsBackground = true }.Start();
            return port;
        }
    }
}
