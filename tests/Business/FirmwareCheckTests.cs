using System;
using Business;
using Business.DeviceCapabilities;
using Business.Exceptions;
using Business.Managers;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class FirmwareCheckTests
    {
        [Theory]
        [InlineData("802R020 V32.11", "802R020", typeof(UnrecognizedFirmwareException))]
        [InlineData("RFP-999X000-32-11-S", "999X000", typeof(DeviceTypeNotSupportedException))]
        [InlineData("RFP-802R020-25-9-S", "802R020", typeof(MinimumSupportedFirmwareException))]
        [InlineData("RFP-830R100-29-0-S", "830R100", typeof(MinimumSupportedFirmwareException))]
        public void CheckFirmware_RefusesWhatTheProgramDoesNotSupport(string firmwarePackage, string deviceType, Type refusal)
        {
            Assert.Throws(refusal, () => FirmwareManager.CheckFirmware(firmwarePackage, "SR200-32-11", deviceType, null));
        }

        [Fact]
        public void CheckFirmware_TreatsCustomizedFirmwareAsTheLatest()
        {
            FirmwareManager.CheckFirmware("CUSTOMIZED", "SR200-32-11", "802R020", null);

            Assert.True(FirmwareManager.IsFirmwareVersionCustomized);
            Assert.True(FirmwareManager.IsMinimumFeedInPowerAvailable);
        }

        [Fact]
        public void Connect_RefusesAnOldFirmwareAsAnOldDeviceAndClosesTheLink()
        {
            using (var inverter = new Inverter())
            {
                inverter.Simulator.Data.Strings["0"] = "RFP-802R020-25-9-S";

                var refusal = Assert.Throws<CompatibilityException>(() => inverter.Connect());

                Assert.Equal(DeviceCompatibility.Update_Incompatible, refusal.Compatibility);
                Assert.False(inverter.Connection.IsApplicationConnectedToInverter);
                Assert.Throws<System.Net.Sockets.SocketException>(() => inverter.Connection.Inverter.Properties.SerialNumber);
            }
        }
    }
}
