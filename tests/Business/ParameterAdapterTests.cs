using System.Collections.Generic;
using System.Linq;
using Business.Enums;
using Business.Managers;
using Business.ParameterAdapters;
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
        public void PercentOfNominalVoltage_SavesThePeakPhaseToNeutralVoltageThatReadsBackAsTheSamePercent()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                connection.Inverter.SetPassword(1111);
                var voltageLimit = new PercentOfNominalVoltageParameterAdapter(189, 0, 400);
                voltageLimit.ReadValue();

                voltageLimit.ControlValue = 110;
                voltageLimit.Save(connection);

                var reread = new PercentOfNominalVoltageParameterAdapter(189, 0, 400);
                reread.ReadValue();
                Assert.Equal(110.0, reread.ControlValue, 6);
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
