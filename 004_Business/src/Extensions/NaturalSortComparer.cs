using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Business.Extensions
{
    /// <summary>
    /// Compares the texts of two values in natural order: runs of digits compare by their number, so "9" sorts before "10".
    /// </summary>
    /// <typeparam name="T">The type of the values; their <see cref="object.ToString"/> texts are compared.</typeparam>
    public class NaturalSortComparer<T> : IComparer<T>
    {
        private static readonly Regex Chunks = new Regex(@"\d+|\D+", RegexOptions.Compiled);

        private readonly bool isAscending;

        /// <summary>
        /// Initializes a new instance of the <see cref="NaturalSortComparer{T}"/> class.
        /// </summary>
        /// <param name="inAscendingOrder">True to sort in ascending order, false for descending.</param>
        public NaturalSortComparer(bool inAscendingOrder)
        {
            isAscending = inAscendingOrder;
        }

        /// <summary>
        /// Compares two values in natural order.
        /// </summary>
        /// <returns>Less than zero if x comes first, zero if equal, more than zero if y comes first.</returns>
        public int Compare(T x, T y)
        {
            int result = CompareTexts(x == null ? string.Empty : x.ToString(), y == null ? string.Empty : y.ToString());
            return isAscending ? result : -result;
        }

        private static int CompareTexts(string x, string y)
        {
            MatchCollection left = Chunks.Matches(x);
            MatchCollection right = Chunks.Matches(y);
            for (int i = 0; i < left.Count && i < right.Count; i++)
            {
                string a = left[i].Value;
                string b = right[i].Value;
                int result = char.IsDigit(a[0]) && char.IsDigit(b[0])
                    ? CompareNumbers(a, b)
                    : string.Compare(a, b, StringComparison.CurrentCulture);
                if (result != 0)
                {
                    return result;
                }
            }

            return left.Count.CompareTo(right.Count);
        }

        private static int CompareNumbers(string a, string b)
        {
            a = a.TrimStart('0');
            b = b.TrimStart('0');
            return a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
        }
    }
}
