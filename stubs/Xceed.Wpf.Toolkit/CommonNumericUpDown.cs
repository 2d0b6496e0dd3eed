// Stand-in for the outside library Xceed.Wpf.Toolkit.
using System;
using System.Globalization;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Up-down for a number type, read and written in the current culture.
    /// </summary>
    /// <typeparam name="T">The number type.</typeparam>
    public abstract class CommonNumericUpDown<T> : UpDownBase<T> where T : struct, IFormattable
    {
        private readonly FromText parse;

        /// <summary>
        /// Creates the up-down with the number type's TryParse.
        /// </summary>
        protected CommonNumericUpDown(FromText parse)
        {
            this.parse = parse;
        }

        /// <summary>
        /// The TryParse of the number type.
        /// </summary>
        protected delegate bool FromText(string text, NumberStyles style, IFormatProvider provider, out T result);

        /// <summary>
        /// Reads a number; empty text gives null, text that is no number keeps the current Value.
        /// </summary>
        protected override T? ConvertTextToValue(string text)
        {
            T result;
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            return parse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : Value;
        }

        /// <summary>
        /// Writes Value in the current culture; empty when there is none.
        /// </summary>
        protected override string ConvertValueToText()
        {
            return Value.HasValue ? Value.Value.ToString(null, CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
