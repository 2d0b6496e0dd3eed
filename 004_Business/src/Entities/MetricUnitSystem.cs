using Business.Managers;
using Cureos.Measures;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// Degrees Celsius and square metres.
    /// </summary>
    public class MetricUnitSystem : MeasurementUnitSystem
    {
        public override IUnit<Temperature> TemperatureUnit
        {
            get { return Temperature.Celsius; }
        }

        public override IUnit<HeatFluxDensity> RadiationUnit
        {
            get { return MeasurementUnitsManager.WattPerSquareMeter; }
        }

        public override IUnit<HeatFluxDensity> DailySunEnergyUnit
        {
            get { return MeasurementUnitsManager.KiloWattHourPerSquareMeter; }
        }
    }
}
