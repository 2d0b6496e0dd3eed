using System.Collections.Generic;
using Business.DeviceCapabilities;
using Business.Enums;
using Business.PowerReduction;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class DeviceCapabilitiesTests
    {
        [Fact]
        public void Detect_ForTheSimulatedInverter_GivesItsTabsAndOverFrequencyType()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var detector = new DeviceCapabilitiesDetector(new DeviceInformation
                {
                    Commands = connection.GetCommands(),
                    FirmwarePackageVersion = connection.FirmwarePackageVersion,
                    DeviceDerating = connection.ReadDeviceCapabilities(),
                    FRTEnabled = connection.CheckFRT()
                });

                var capabilities = detector.Detect();

                Assert.Equal(new[]
                {
                    GridOptions.ActualVoltageCutoff, GridOptions.ActualFrequencyCutoff, GridOptions.AverageVoltageMonitoring,
                    GridOptions.PhaseToPhaseVoltageMonitoring, GridOptions.FaultRideThroughCutoff, GridOptions.PowerReductionOverFrequency,
                    GridOptions.RocofCutoff
                }, capabilities.GridOptions);
                Assert.Equal(FrequencyType.BasedOnStepWiseLinear, capabilities.FrequencyType);
                Assert.True(capabilities.SCBScan);
                Assert.False(capabilities.CustomizedFirmware);
            }
        }

        [Theory]
        [InlineData(CountrySettings.IncreaseFactor1, FrequencyType.BasedOnEqualFrequency)]
        [InlineData(CountrySettings.ReturnFrequencyRange, FrequencyType.BasedOnLinear)]
        public void Detect_WithoutFRTOnTheDevice_HasNoFRTTab_AndTheTypeFollowsTheCurveSettings(CountrySettings curve, FrequencyType expected)
        {
            var capabilities = new DeviceCapabilitiesDetector(new DeviceInformation
            {
                Commands = new List<string>(),
                FirmwarePackageVersion = "RFP-802R020-32-11-S",
                DeviceDerating = new List<CountrySettings> { CountrySettings.FaultRideThrough, CountrySettings.PowerReductionAtOverFrequency, curve }
            }).Detect();

            Assert.Equal(new[] { GridOptions.PowerReductionOverFrequency }, capabilities.GridOptions);
            Assert.Equal(expected, capabilities.FrequencyType);
            Assert.False(capabilities.SCBScan);
        }
    }
}
