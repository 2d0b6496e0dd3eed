// Stand-in for the outside library Xceed.Wpf.Toolkit.
using System;
using System.Globalization;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Date and time box: shows Value in its Format and reads typed dates in the same format (or any the current
    /// culture reads). It has no drop-down calendar.
    /// </summary>
    public class DateTimePicker : UpDownBase<DateTime>
    {
        /// <summary>
        /// Gets or sets how the value is written.
        /// </summary>
        public DateTimeFormat Format { get; set; }

        /// <summary>
        /// Gets or sets the format string used when Format is Custom.
        /// </summary>
        public string FormatString { get; set; }

        private string Pattern
        {
            get { return Format == DateTimeFormat.Custom ? FormatString : "F"; }
        }

        /// <summary>
        /// Reads a date; empty text gives null, text that is no date keeps the current Value.
        /// </summary>
        protected override DateTime? ConvertTextToValue(string text)
        {
            DateTime result;
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            if (DateTime.TryParseExact(text, Pattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return Value;
        }

        /// <summary>
        /// Writes Value in the picker's format; empty when there is none.
        /// </summary>
        protected override string ConvertValueToText()
        {
            return Value.HasValue ? Value.Value.ToString(Pattern, CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
