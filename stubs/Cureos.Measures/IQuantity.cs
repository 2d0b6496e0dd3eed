// Stand-in for the Cureos.Measures library.
namespace Cureos.Measures
{
    /// <summary>
    /// A physical quantity; its units convert through the quantity's reference unit.
    /// </summary>
    public interface IQuantity<Q> where Q : struct, IQuantity<Q>
    {
    }
}
