// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures.Quantities
{
    /// <summary>
    /// Temperature; the reference unit is the kelvin.
    /// </summary>
    public struct Temperature : IQuantity<Temperature>
    {
        /// <summary>Kelvin, the reference unit.</summary>
        public static readonly Unit<Temperature> Kelvin = new Unit<Temperature>("K");

        /// <summary>Degree Celsius: K = °C + 273.15.</summary>
        public static readonly Unit<Temperature> Celsius = new Unit<Temperature>("°C", 1.0, 273.15);

        /// <summary>Degree Fahrenheit: K = (°F + 459.67) * 5/9.</summary>
        public static readonly Unit<Temperature> Fahrenheit = new Unit<Temperature>("°F", 5.0 / 9.0, 459.67 * 5.0 / 9.0);
    }
}
