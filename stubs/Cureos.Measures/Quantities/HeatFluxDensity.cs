// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures.Quantities
{
    /// <summary>
    /// Heat flux density (irradiance); the reference unit is the watt per square metre.
    /// </summary>
    public struct HeatFluxDensity : IQuantity<HeatFluxDensity>
    {
        /// <summary>Watt per square metre, the reference unit.</summary>
        public static readonly Unit<HeatFluxDensity> WattPerSquareMeter = new Unit<HeatFluxDensity>("W/m²");
    }
}
