using System.Collections.Concurrent;
using Business.DeviceCapabilities;
using Business.InverterScan;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class ScanServiceTests
    {
        [Fact]
        public void ScanRange_ReportsTheInverterOnceAndCompletes()
        {
            using (var inverter = new Inverter())
            {
                var found = Scan("127.0.0.1", (ushort)inverter.Simulator.Port, out bool completed);

                var info = Assert.Single(found).InverterInfo;
                Assert.Equal("1234567890", info.Serial);
                Assert.Equal("802R020", info.InverterTypeCode);
                Assert.Equal("ALTEVEL 20 kW", info.InverterType);
                Assert.Equal(DeviceCompatibility.Compatible, info.Compatibility);
                Assert.True(completed);
            }
        }

        private static ConcurrentBag<IpScannedEventArgs> Scan(string startIp, ushort port, out bool completed)
        {
            var found = new ConcurrentBag<IpScannedEventArgs>();
            bool done = false;
            var scan = new ScanService();
            scan.IpScanned += (s, e) => found.Add(e);
            scan.ScanCompleted += (s, e) => done = true;
            scan.ScanRange(startIp, "127.0.0.3", port);
            completed = done;
            return found;
        }
    }
}
