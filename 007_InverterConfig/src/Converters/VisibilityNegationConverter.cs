/*
 * Maps a bool to Visible or Collapsed, with the parameter selecting direct or inverted mapping.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Converter that negates the visibility of the provided value
    /// </summary>
    public class VisibilityNegationConverter : ConverterBase, IValueConverter
    {
        public VisibilityNegationConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool.
            var boolValue = (bool)value;
            // The parameter must be non-null; only its text "1" selects direct mapping.
            string boolString = parameter.ToString();

            // Determine desired returnvalue
            if (boolValue)
            {
                // With parameter "1", true gives Visible and false gives Collapsed; any other
                // parameter, such as "0", reverses this.
                return boolString.Equals("1") ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                return boolString.Equals("1") ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Not needed in this converter
            return null;
        }
    }
}
