/*
 * Two-way converter between a numeric value and a bool, with an optional parameter that inverts
 * the result in both directions.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converter that produces a boolean result depending on a double type value content
    /// </summary>
    internal class DoubleToBoolConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool negate = false;
            bool boolVal = false;

            if (parameter != null)
            {
                try
                {
                    // A parameter that Convert.ToBoolean cannot read, such as "yes", is ignored,
                    // leaving negate false.
                    negate = System.Convert.ToBoolean(parameter);
                }
                catch
                {
                }
            }

            // Zero gives false and any other number gives true. For example, 0.0 maps to false and
            // 2.5 to true, and with parameter "True" those flip to true and false.
            boolVal = System.Convert.ToBoolean(value);

            if (negate)
            {
                boolVal = !boolVal;
            }

            return boolVal;
        }

        // Is normally never called as the control will convert not doubles to not - doubles
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool negate = false;

            if (value == null)
            {
                // A null target value is returned as null without conversion.
                return null;
            }

            if (parameter != null)
            {
                try
                {
                    negate = System.Convert.ToBoolean(parameter);
                }
                catch
                {
                }
            }

            bool boolVal = (bool)value;

            if (negate)
            {
                boolVal = !boolVal;
            }

            // Negation is applied before converting back, so with negate set, true becomes 0.0 and
            // false becomes 1.0.
            return System.Convert.ToDouble(boolVal);
        }
    }
}
