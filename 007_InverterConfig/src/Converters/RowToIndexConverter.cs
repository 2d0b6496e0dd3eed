/*
 * Produces a one-based row label for a DataGrid item by combining a localized level text with the
 * item's position.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class RowToIndexConverter : ConverterBase, IMultiValueConverter
    {
        #region Constant Strings
        private const string DATAGRID_NAME = "DG1";
        #endregion

        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var datagrid = (DataGrid)values[0];
                var theList = datagrid.Items;
                // values[0] must be the DataGrid and values[1] the row item. An item third in
                // Items has IndexOf 2 and gets index 3, while an item not found gives IndexOf -1
                // and index 0.
                var index = theList.IndexOf(values[1]) + 1;

                return string.Format("{0} {1}", Resources.CountryBasedSettingsWindow.LevelText, index);
            }
            catch (Exception ex)
            {
                throw new NotImplementedException(ex.Message);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
