using System;
using System.Globalization;
using System.Windows.Data;

namespace MultiMelriTro.Converters
{
    /// <summary>
    /// Negates a boolean both ways, e.g. a control's IsValidIpAddress into a view model's
    /// ...ControlHasErrors.
    /// </summary>
    public class NegationConverter : IValueConverter
    {
        /// <summary>
        /// Returns the negated value; null counts as false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        /// <summary>
        /// Returns the negated value; null counts as false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
