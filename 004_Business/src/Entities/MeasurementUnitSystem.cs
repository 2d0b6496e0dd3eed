using Cureos.Measures;
using Cureos.Measures.Quantities;

namespace Business.Entities
{
    /// <summary>
    /// The units a system of units shows values in.
    /// </summary>
    public abstract class MeasurementUnitSystem
    {
        /// <summary>Unit of temperatures.</summary>
        public abstract IUnit<Temperature> TemperatureUnit { get; }

        /// <summary>Unit of irradiance.</summary>
        public abstract IUnit<HeatFluxDensity> RadiationUnit { get; }

        /// <summary>Unit of daily irradiation.</summary>
        public abstract IUnit<HeatFluxDensity> DailySunEnergyUnit { get; }
    }
}
