using Cureos.Measures;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// The units a system of units shows values in.
    /// </summary>
    public abstract class MeasurementUnitSystem
    {
        protected MeasurementUnitSystem(IUnit<Temperature> temperatureUnit, IUnit<HeatFluxDensity> radiationUnit, IUnit<HeatFluxDensity> dailySunEnergyUnit)
        {
            TemperatureUnit = temperatureUnit;
            RadiationUnit = radiationUnit;
            DailySunEnergyUnit = dailySunEnergyUnit;
        }

        /// <summary>Unit of temperatures.</summary>
        public IUnit<Temperature> TemperatureUnit { get; private set; }

        /// <summary>Unit of irradiance.</summary>
        public IUnit<HeatFluxDensity> RadiationUnit { get; private set; }

        /// <summary>Unit of daily irradiation.</summary>
        public IUnit<HeatFluxDensity> DailySunEnergyUnit { get; private set; }
    }
}
