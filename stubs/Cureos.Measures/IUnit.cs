// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures
{
    /// <summary>
    /// A unit of the quantity Q.
    /// </summary>
    public interface IUnit<Q> where Q : struct, IQuantity<Q>
    {
        /// <summary>
        /// The symbol shown after an amount, e.g. "°C".
        /// </summary>
        string Symbol { get; }

        /// <summary>
        /// Converts an amount in this unit to the quantity's reference unit.
        /// </summary>
        double ConvertAmountToReferenceUnit(double amount);

        /// <summary>
        /// Converts an amount in the quantity's reference unit to this unit.
        /// </summary>
        double ConvertAmountFromReferenceUnit(double amount);
    }
}
