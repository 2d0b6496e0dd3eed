// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures
{
    /// <summary>
    /// An amount of the quantity Q in a given unit.
    /// </summary>
    public struct Measure<Q> where Q : struct, IQuantity<Q>
    {
        /// <summary>
        /// Creates a measure of the amount in the unit.
        /// </summary>
        public Measure(double amount, IUnit<Q> unit)
        {
            Amount = amount;
            Unit = unit;
        }

        /// <summary>
        /// The amount, in <see cref="Unit"/>.
        /// </summary>
        public double Amount { get; }

        /// <summary>
        /// The unit of the amount.
        /// </summary>
        public IUnit<Q> Unit { get; }

        /// <summary>
        /// The same measure expressed in another unit. A default measure is zero in the reference unit.
        /// </summary>
        public Measure<Q> this[IUnit<Q> unit]
        {
            get
            {
                double referenceAmount = Unit == null ? Amount : Unit.ConvertAmountToReferenceUnit(Amount);
                return new Measure<Q>(unit.ConvertAmountFromReferenceUnit(referenceAmount), unit);
            }
        }
    }
}
