using Business.Enums;
using Business.Reboot;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class RebootServiceTests
    {
        [Fact]
        public void Reboot_RebootsTheInverter_ThenAsksToReconnect()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var service = new RebootService();
                ActionAfterRebootEventArgs requested = null;
                bool calledBack = false;
                service.RebootRequested += (s, e) => requested = e;

                service.Reboot(connection, true, true, () => calledBack = true, "test");

                Assert.Equal(1, inverter.Simulator.BootCount);
                Assert.Equal(ActionAfterReboot.Reconnect, requested.Action);
                Assert.True(calledBack);
            }
        }
    }
}
