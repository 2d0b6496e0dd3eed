using System.Collections.Generic;
using System.Linq;
using Business.Enums;
using Business.Managers;
using Business.ParameterAdapters;
using OperatingMode = Business.ReactivePower.OperatingMode;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class ParameterAdapterTests
    {
        [Fact]
        public void ReadValue_AppliesTheDecimalFactorAndTakesTheLimitsFromTheDevice()
        {
            using (var inverter = new Inverter())
            {
                inverter.Connect();
                var sensorTemperature = new IntParameterAdapter(92, 0);

                sensorTemperature.ReadValue();

                Assert.Equal(25.0, sensorTemperature.ControlValue, 6);
                Assert.Equal(-40.0, sensorTemperature.MinLimit, 6);
                Assert.Equal(150.0, sensorTemperature.MaxLimit, 6);
            }
        }

        [Fact]
        public void ReadAll_ReadsEveryAdapterOfAView_AndRatedPowerComesInKVA()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var view = new List<IParameterAdapter> { new UshortParameterAdapter(601, 0), new UintParameterAdapter(420) };

                view.ReadAll(connection);

                Assert.Equal(new[] { 230.0, 9600.0 }, view.Select(a => a.ControlValue));
                Assert.Equal(20.0, ParameterManager.ReadRatedPower(connection), 6);
            }
        }

        [Fact]
        public void Save_WritesTheValueThatAFreshReadReturns()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                connection.Inverter.SetPassword(1111);
                var nominalVoltage = new UshortParameterAdapter(601, 0);
                nominalVoltage.ReadValue();

                nominalVoltage.ControlValue = 240.5;
                nominalVoltage.Save(connection);

                var reread = new UshortParameterAdapter(601, 0);
                reread.ReadValue();
                Assert.Equal(240.5, reread.ControlValue, 6);
            }
        }

        [Fact]
        public void TemperatureAdapter_UnderImperialUnits_ShowsFahrenheit()
        {
            using (var inverter = new Inverter())
            {
                inverter.Connect();
                var bridgeTemperature = ParameterAdapterFactory.GetTemperatureParameterAdapter(390, 0, SystemOfUnits.Imperial);

                bridgeTemperature.ReadValue();

                Assert.Equal(35.2, bridgeTemperature.ControlValue, 6);
                Assert.Equal(95.36, bridgeTemperature.ScaledValue, 6);
                Assert.Equal("°F", bridgeTemperature.MeasurementUnit);
            }
        }

        [Fact]
        public void ReadAll_OfWhatTheConnectPathsTabsRead_FindsEveryParameterOnTheDevice()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var operatingMode = new ByteParameterAdapter(1164);
                // The adapters the tabs of MainWindowViewModel.ConnectingDoWork build, each at the last index they read.
                var tabs = new List<IParameterAdapter>
                {
                    new ConnectionTimeParameterAdapter(1501, 1), new MinimumVoltageParameterAdapter(900, 3), new MaximumVoltageParameterAdapter(902, 3),
                    new MinimumFrequencyParameterAdapter(904, 3), new MaximumFrequencyParameterAdapter(906, 3), new DisconnectionTimeParameterAdapter(907, 3),
                    new MinimumVoltageParameterAdapter(170, 3), new DisconnectionTimeParameterAdapter(171, 3), new MaximumVoltageParameterAdapter(172, 3),
                    new DisconnectionTimeParameterAdapter(173, 3), new PercentVariableLimitsParameterAdapter(972, 1), new IncreaseFactorPercentParameterAdapter(185, 2),
                    new FrequencyChangeRateParameterAdapter(174, 3), new DisconnectionTimeParameterAdapter(175, 3), new FrequencyChangeRateParameterAdapter(194, 0),
                    new DisconnectionTimeParameterAdapter(195, 0), operatingMode, new ShortParameterAdapter(1014, 10), new ShortParameterAdapter(1017, 10),
                    new IntParameterAdapter(1005, 20), new UintParameterAdapter(1006, 0), new UintParameterAdapter(1007, 1), new UshortParameterAdapter(1008),
                    new IntParameterAdapter(1009, 2), new UintParameterAdapter(1010, 3), new UintParameterAdapter(1011, 0), new UintParameterAdapter(1012, 1),
                    new UshortParameterAdapter(1013)
                };

                tabs.ReadAll(connection);
                ParameterManager.ReadInverterParameter(connection, 1159);

                Assert.Equal(OperatingMode.CosPhiSaved, (OperatingMode)(int)operatingMode.ControlValue);
            }
        }

        [Fact]
        public void ReadAll_OfAValueEqualToTheOneHeld_StillRaisesControlValue()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var lockInActivation = new UshortParameterAdapter(1016, 0);
                var raised = new List<string>();
                lockInActivation.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

                new List<IParameterAdapter> { lockInActivation }.ReadAll(connection);

                Assert.Equal(0.0, lockInActivation.ControlValue, 6);
                Assert.Contains("ControlValue", raised);
            }
        }
    }
}
