using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading.Tasks;
using Business;
using ComDLL.ConnectionSettings;
using FirmwareUpdateCore;
using Xunit;

namespace Tests.FirmwareUpdateCore
{
    public class RtpUpdateTest
    {
        [Theory]
        [InlineData(80000)]
        [InlineData(1000)]
        public async Task Update_UploadsThePackageInChunks_BurnsIt_AndEndsSuccessfulAt100(int size)
        {
            using (var bench = new Bench())
            {
                string package = bench.Package("fw.bin", size);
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

        [Fact]
        public async Task Update_OfAZipPackageOverASerialConnection_EndsFailed()
        {
            using (var bench = new Bench())
            {
                var service = bench.Service(bench.Package("AEFP_300-802-33-00-S.rfwps", 40000, "PK"));
                service.ConnectionSettings = new SerialConnectionSettings { PortName = "ttyS0" };

                var result = await Bench.Finish(service.StartUpdate());

                Assert.False(result.Successful || result.Canceled);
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
                var (host, device) = bench.SerialPair();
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
