namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Multi binding converter that evaluates the content conditional and the data agree flag
    /// Returns visibility depending on these conditions
    /// </summary>
    public class DeactivateInternalMonitoringMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // We do not want to notify until all controls have loaded the content
            if (values.Any(v => v == DependencyProperty.UnsetValue))
            {
                return Visibility.Hidden;
            }

            if (targetType == typeof(Visibility))
            {
                // Each value is unboxed as double, so any non-double input throws.
                var visible = (double)values[0] != 0;

                // The loop covers values[0] again; the result is Visible only when every value is
                // non-zero.
                foreach (double value in values)
                {
                    visible = visible && value != 0;
                }

                return visible ? Visibility.Visible : Visibility.Hidden;
            }

            return Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack for BooleanMultiValueConverter");
        }
    }
}
