using System.Net;
using System.Net.Sockets;
using Business;
using Business.Exceptions;
using Business.Managers;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class ConnectionTests
    {
        [Fact]
        public void Connect_ReadsTheIdentityAndSetsTheFirmwareFlags()
        {
            using (var inverter = new Inverter())
            {
                bool handlerCalled = false;
                int parametersReported = 0;
                inverter.Connection.ConnectHandler = () => handlerCalled = true;
                inverter.Connection.ReadParametersProgress += (sender, number, total) => parametersReported++;

                var connection = inverter.Connect();

                Assert.Equal("802R020", connection.DeviceType);
                Assert.Equal("1234567890", connection.SerialNumber);
                Assert.Equal("RFP-802-32-11-S", connection.FirmwarePackageVersion);
                Assert.True(handlerCalled && connection.CurrentConnectedState);
                Assert.Equal(connection.Inverter.Parameters.ParametersList.Count, parametersReported);
                Assert.Equal("127.0.0.1:" + inverter.Simulator.Port, connection.ConnectionDetailsString);
                Assert.True(FirmwareManager.IsZeroPowerModeAvailable);
                Assert.False(FirmwareManager.IsMinimumFeedInPowerAvailable);
                Assert.True(FirmwareManager.IsFirmwareVersionPost_29_21);
                Assert.False(FirmwareManager.AreAdvancedOperatingModesAvailable);
            }
        }

        [Fact]
        public void Disconnect_IsNotReportedAsALostConnection()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                bool? connectedWhenHandlerRan = null;
                connection.DisconnectHandler = () => connectedWhenHandlerRan = connection.IsApplicationConnectedToInverter;

                connection.Disconnect();

                // The main window reports a lost connection only when the handler finds the
                // application still connected.
                Assert.False(connectedWhenHandlerRan);
                Assert.False(connection.IsApplicationConnectedToInverter);
            }
        }

        [Fact]
        public void Connect_ToAPortWhereNothingListens_ThrowsBusinessConnectException()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var connection = new Connection { IPAddress = "127.0.0.1", TcpPort = port };

            Assert.Throws<BusinessConnectException>(() => connection.Connect());
            Assert.False(connection.IsApplicationConnectedToInverter);
        }
    }
}
