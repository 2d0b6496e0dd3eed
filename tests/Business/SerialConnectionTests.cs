using Business;
using Business.Managers;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class SerialConnectionTests
    {
        [Fact]
        public void Connect_OverASerialPort_ReadsTheIdentity_AndAValueWrittenIsReadBack()
        {
            using (var bench = new Bench())
            {
                var (host, device) = bench.SerialPair();
                using (bench.Simulator.ServeSerial(device))
                {
                    var connection = new Connection { UseCom = true, ComPort = host, UssAddress = (byte)bench.Simulator.Data.UssAddress };

                    connection.Connect();
                    ParameterManager.WriteParameterValue(connection, ParameterManager.GetParameterValue(connection, 407), 12);

                    Assert.Equal("802R020", connection.DeviceType);
                    Assert.Equal("1234567890", connection.SerialNumber);
                    Assert.Equal("RFP-802-32-11-S", connection.FirmwarePackageVersion);
                    Assert.Equal(host, connection.ConnectionDetailsString);
                    Assert.Equal(12.0, ParameterManager.ReadInverterParameter(connection, 407));
                    connection.Disconnect();
                }
            }
        }
    }
}
