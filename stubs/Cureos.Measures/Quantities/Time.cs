// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures.Quantities
{
    /// <summary>
    /// Time; the reference unit is the second.
    /// </summary>
    public struct Time : IQuantity<Time>
    {
        /// <summary>Second, the reference unit.</summary>
        public static readonly Unit<Time> Second = new Unit<Time>("s");

        /// <summary>Hour, 3600 seconds.</summary>
        public static readonly Unit<Time> Hour = new Unit<Time>("h", 3600.0);
    }
}
