// Stand-in for the inverter: console entry point.
using System;
using System.Globalization;
using System.Threading;

namespace InverterSimulator
{
    /// <summary>
    /// Starts the simulated inverter: InverterSimulator &lt;port | serial device&gt; [data file].
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1 on the given TCP port, or serves the given serial device, until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: InverterSimulator <port | serial device> [data file]");
                return 2;
            }

            bool serial = !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out int port);
            using (var simulator = new Simulator(port, args.Length > 1 ? args[1] : null))
            using (serial ? simulator.ServeSerial(args[0]) : simulator.Start())
            {
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                Console.WriteLine("Simulated inverter " + (serial ? "serving " + args[0] : "listening on 127.0.0.1:" + simulator.Port));
                stop.WaitOne();
            }

            return 0;
        }
    }
}
