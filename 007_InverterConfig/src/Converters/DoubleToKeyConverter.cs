namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converts a parameter's double control value to the type of a combo box's keys, given as the
    /// converter parameter (a number type or an enum), so that SelectedValue finds its key; and the
    /// selected key back to the double.
    /// </summary>
    public class DoubleToKeyConverter : ConverterBase, IValueConverter
    {
        /// <summary>
        /// Converts the control value to the key type named by the parameter; a value outside the
        /// key type's range (such as an adapter's null value) selects nothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type keyType = (Type)parameter;
            try
            {
                if (keyType.IsEnum)
                {
                    return Enum.ToObject(keyType, System.Convert.ToInt64(value, culture));
                }

                return System.Convert.ChangeType(value, keyType, culture);
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the selected key back to the control value; no selection leaves the value as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? Binding.DoNothing : System.Convert.ToDouble(value, culture);
        }
    }
}
