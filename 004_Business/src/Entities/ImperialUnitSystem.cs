using Business.Managers;
using Cureos.Measures;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// Degrees Fahrenheit and square feet.
    /// </summary>
    public class ImperialUnitSystem : MeasurementUnitSystem
    {
        public override IUnit<Temperature> TemperatureUnit
        {
            get { return Temperature.Fahrenheit; }
        }

        public override IUnit<HeatFluxDensity> RadiationUnit
        {
            get { return MeasurementUnitsManager.WattPerSquareFoot; }
        }

        public override IUnit<HeatFluxDensity> DailySunEnergyUnit
        {
            get { return MeasurementUnitsManager.KiloWattHourPerSquareFoot; }
        }
    }
}
