using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Business;
using ComDLL.ConnectionSettings;
using FirmwareUpdateCore;
using InverterSimulator;
using Xunit;

namespace Tests.FirmwareUpdateCore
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

        public void Dispose()
        {
            processes.ForEach(p => p.Kill());
            Simulator.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public class RtpUpdateTest
    {
        [Fact]
        public async Task Update_UploadsThePackageInChunks_BurnsIt_AndEndsSuccessfulAt100()
        {
            using (var bench = new Bench())
            {
                string package = bench.Package("fw.bin", 80000);
                var service = bench.Service(package);

                var result = await Bench.Finish(service.StartUpdate());

                Assert.True(result.Successful, result.FinishedStateTextDetail);
                Assert.Equal(100, service.UpdateProgress);
                Assert.Equal(File.ReadAllBytes(package), bench.Simulator.Files["ram:fw.bin"]);
            }
        }
    }

    public class FtpUpdateTest
    {
        [Fact]
        public async Task Update_OfAZipPackage_GoesByFtp_AndIsBurntFromTheFlash()
        {
            using (var bench = new Bench())
            {
                string flash = Directory.CreateDirectory(Path.Combine(bench.Folder, "ffs")).FullName;
                FTP.Port = Bench.FreePort();
                bench.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {FTP.Port} -d {flash} -w", () => CanConnect(FTP.Port));
                bench.Simulator.ServeFlashFrom(flash);
                string package = bench.Package("AEFP_300-835-33-00-S.rfwps", 40000, "PK");
                var service = bench.Service(package);

                var result = await Bench.Finish(service.StartUpdate());

                Assert.True(result.Successful, result.FinishedStateTextDetail);
                Assert.Equal(100, service.UpdateProgress);
                Assert.Equal(File.ReadAllBytes(package), bench.Simulator.Files["ffs:AEFP_300-835-33-00-S.rfwp"]);
            }
        }

        [Fact]
        public async Task Update_WhenTheFtpUploadFails_EndsFailed()
        {
            using (var bench = new Bench())
            {
                FTP.Port = Bench.FreePort();
                var service = bench.Service(bench.Package("AEFP_300-802-33-00-S.rfwps", 40000, "PK"));
                UpdateInfo status = null;
                service.UpdateStatusChanged += (s, i) => status = i;

                var result = await Bench.Finish(service.StartUpdate());

                Assert.False(result.Successful || result.Canceled);
                Assert.Equal(UpdateStep.Failed, status.UpdateStep);
                Assert.NotNull(status.Exception);
            }
        }

        private static bool CanConnect(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    public class ModbusRs485UpdateTest
    {
        [Fact]
        public async Task Update_OverModbusRtu_WritesFileRecords_StartsTheBurn_AndEndsSuccessfulAt100()
        {
            using (var bench = new Bench())
            {
                string host = Path.Combine(bench.Folder, "ttyHost");
                string device = Path.Combine(bench.Folder, "ttyDevice");
                bench.Start("socat", $"pty,raw,echo=0,link={host} pty,raw,echo=0,link={device}", () => File.Exists(host) && File.Exists(device));
                string package = bench.Package("fw.bin", 40000);
                var service = bench.Service(package);

                using (bench.Simulator.ServeModbusRtu(device, 7))
                {
                    var result = await Bench.Finish(service.StartUpdateModbusRs485(new SerialPort(host), 7));

                    Assert.True(result.Successful, result.FinishedStateText);
                }

                Assert.Equal(100, service.UpdateProgress);
                Assert.Equal(File.ReadAllBytes(package), bench.Simulator.Files["ram:modbus_update.rfwps"]);
            }
        }
    }

    public class DeviceErrorTest
    {
        [Fact]
        public async Task Update_WhenTheDeviceReportsAnErrorCode_FailsWithTheCodesText()
        {
            using (var bench = new Bench())
            {
                var service = bench.Service(bench.Package("fw.bin", 40000));
                // The package is lost on the device before the burn, which the device reports as code 1.
                service.BurnSent += s => bench.Simulator.Files["ram:fw.bin"] = new byte[0];

                var result = await Bench.Finish(service.StartUpdate());

                Assert.False(result.Successful);
                Assert.Equal("error", result.FinishedStateText);
                Assert.Equal(UpdateErrorList.errorList[1] + Environment.NewLine, result.ErrorCodeText);
            }
        }
    }

    public class StopUpdateTest
    {
        [Fact]
        public async Task StopUploadTask_DuringTheUpload_EndsTheUpdateAsCanceled()
        {
            using (var bench = new Bench())
            {
                var service = bench.Service(bench.Package("fw.bin", 80000));
                service.UpdateProgressChanged += (s, p) => s.StopUploadTask();

                var result = await Bench.Finish(service.StartUpdate());

                Assert.True(result.Canceled);
                Assert.False(result.Successful);
                Assert.False(bench.Simulator.Files.ContainsKey("ram:fw.bin"));
            }
        }
    }

    [Collection("Inverter")]
    public class WindowUpdateTest
    {
        [Fact]
        public async Task Update_AsTheFirmwareWindowRunsIt_RefusesAnOlderPackage_AndBurnsANewerOne()
        {
            using (var bench = new Bench())
            {
                // The window compares the connection's package version with the text between the first
                // two underscores of the package name, then drops the connection for the update.
                var connection = new Connection { IPAddress = "127.0.0.1", TcpPort = (ushort)bench.Simulator.Port };
                connection.Connect();
                string package = bench.Package("AEFP_300-802-33-00-S.rfwps", 40000);

                Assert.True(UpdateService.IsDowngradeAttempted(UpdateService.GetVersionString("AEFP_300-802-32-10-S.rfwps", '_'), connection.FirmwarePackageVersion));
                Assert.False(UpdateService.IsDowngradeAttempted(UpdateService.GetVersionString(package, '_'), connection.FirmwarePackageVersion));

                connection.Disconnect();
                var result = await Bench.Finish(bench.Service(package).StartUpdate());

                Assert.True(result.Successful, result.FinishedStateTextDetail);
                connection.Connect();
                Assert.Equal("RFP-802-33-00-S", connection.FirmwarePackageVersion);
                connection.Disconnect();
            }
        }
    }
}
