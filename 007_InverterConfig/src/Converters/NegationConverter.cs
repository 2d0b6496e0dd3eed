/*
 * Inverts a bool in both binding directions.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converter that negates the incoming parameter
    /// </summary>
    public class NegationConverter : ConverterBase, IValueConverter
    {
        public NegationConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool val;

            // Null is treated as false, so a missing value converts to true.
            if (value == null)
            {
                val = false;
            }
            else
            {
                // Any non-bool value makes this cast throw.
                val = (bool)value;
            }

            return !val;
        }

        /// <summary>
        /// Unary operator
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Because it's an unary operator
            bool val = (bool)value;
            // Unlike Convert, this path casts without a null check, so the value must be a bool.
            return !val;
        }
    }
}
