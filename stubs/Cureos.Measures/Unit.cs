// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures
{
    /// <summary>
    /// A unit given by its linear relation to the reference unit: reference = amount * factor + offset.
    /// </summary>
    public class Unit<Q> : IUnit<Q> where Q : struct, IQuantity<Q>
    {
        private readonly double factor;
        private readonly double offset;

        /// <summary>
        /// Creates the reference unit of the quantity.
        /// </summary>
        public Unit(string symbol) : this(symbol, 1.0)
        {
        }

        /// <summary>
        /// Creates a unit whose amounts are the given factor times the reference unit.
        /// </summary>
        public Unit(string symbol, double amountToReferenceUnitFactor) : this(symbol, amountToReferenceUnitFactor, 0.0)
        {
        }

        /// <summary>
        /// Creates a unit with a factor and an offset to the reference unit (as temperature scales need).
        /// </summary>
        public Unit(string symbol, double amountToReferenceUnitFactor, double amountToReferenceUnitOffset)
        {
            Symbol = symbol;
            factor = amountToReferenceUnitFactor;
            offset = amountToReferenceUnitOffset;
        }

        /// <inheritdoc />
        public string Symbol { get; }

        /// <inheritdoc />
        public double ConvertAmountToReferenceUnit(double amount)
        {
            return amount * factor + offset;
        }

        /// <inheritdoc />
        public double ConvertAmountFromReferenceUnit(double amount)
        {
            return (amount - offset) / factor;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Symbol;
        }
    }
}
