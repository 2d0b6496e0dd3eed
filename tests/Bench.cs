using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ComDLL.ConnectionSettings;
using FirmwareUpdateCore;
using InverterSimulator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A simulated inverter, a scratch folder and the outside programs a test started; the update
    /// service polls the burn every 8 s, so each slow test has its own class and xunit runs them side
    /// by side.
    /// </summary>
    internal sealed class Bench : IDisposable
    {
        private readonly List<Process> processes = new List<Process>();

        public Simulator Simulator { get; } = new Simulator().Start();

        public string Folder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fwupdate-" + Guid.NewGuid())).FullName;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Package(string name, int size, string start = "")
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(start).Concat(Enumerable.Range(1, size).Select(i => (byte)(i % 251))).ToArray());
            return path;
        }

        public UpdateService Service(string package)
        {
            var service = new UpdateService
            {
                Filename = package,
                ConnectionSettings = new EthernetConnectionSettings { IpAddress = "127.0.0.1", Port = (ushort)Simulator.Port },
            };
            service.UpdateProgressChanged += (s, p) => { };
            service.UpdateStatusChanged += (s, i) => { };
            return service;
        }

        public static Task<UpdateService.taskPerformUpdateResult> Finish(Task<UpdateService.taskPerformUpdateResult> update)
        {
            return update.WaitAsync(TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Starts a program and waits until ready() holds.
        /// </summary>
        public void Start(string program, string arguments, Func<bool> ready)
        {
            var process = Process.Start(new ProcessStartInfo(program, arguments) { RedirectStandardError = true });
            process.BeginErrorReadLine();
            processes.Add(process);
            Assert.True(SpinWait.SpinUntil(ready, 10000), program + " did not start");
        }

        /// <summary>
        /// Joins two pseudo-terminals in the folder with socat and waits for both; what is written to one
        /// end is read at the other.
        /// </summary>
        public (string Host, string Device) SerialPair()
        {
            string host = Path.Combine(Folder, "ttyHost");
            string device = Path.Combine(Folder, "ttyDevice");
            Start("socat", $"pty,raw,echo=0,link={host} pty,raw,echo=0,link={device}", () => File.Exists(host) && File.Exists(device));
            return (host, device);
        }

        public void Dispose()
        {
            processes.ForEach(p => p.Kill());
            Simulator.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
