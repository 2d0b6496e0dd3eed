/*
 * Maps a bool to Visible when true. When false it returns a Visibility chosen by the converter
 * parameter, defaulting to Collapsed.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToVisibilityConverter : ConverterBase, IValueConverter
    {
        private static readonly log4net.ILog Log =
           log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public BoolToVisibilityConverter()
        {
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type makes this cast throw.
            bool bValue = (bool)value;

            Visibility visibility = Visibility.Collapsed;
            try
            {
                if (parameter != null)
                {
                    // A parameter that is not a boxed Visibility, such as a plain string, fails
                    // this cast; the failure is logged and Collapsed is kept.
                    visibility = (Visibility)parameter;
                }
            }
            catch (Exception exception)
            {
                // error in parsing
                Log.Info("BoolToVisibilityConverter: Error while converting", exception);
            }

            return bValue ? Visibility.Visible : visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Not needed in this converter
            return null;
        }

        #endregion
    }
}
