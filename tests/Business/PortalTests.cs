using System;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class PortalTests
    {
        [Fact]
        public void PortalDates_SetAreReadBackEachUnderItsOwnKind_AndTheTestFunctionRuns()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var data = new DateTime(2026, 3, 4, 5, 6, 7);
                var errors = new DateTime(2025, 12, 31, 23, 59, 0);

                connection.SetSendDataDate(data);
                connection.SetSendErrorDate(errors);

                Assert.Equal(data, connection.GetLastDateData());
                Assert.Equal(errors, connection.GetLastDateError());
                Assert.True(connection.SendPortalTestFunction());
                Assert.Equal(1, inverter.Simulator.PortalTests);
            }
        }
    }
}
