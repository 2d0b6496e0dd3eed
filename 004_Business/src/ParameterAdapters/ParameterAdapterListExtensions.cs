using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Business.ParameterAdapters
{
    /// <summary>
    /// What a view does with all the adapters it shows at once.
    /// </summary>
    public static class ParameterAdapterListExtensions
    {
        /// <summary>
        /// Reads every adapter from the connection's device, in list order.
        /// </summary>
        public static void ReadAll(this List<IParameterAdapter> adapters, Connection connection)
        {
            foreach (IParameterAdapter adapter in adapters)
            {
                var reading = adapter as ReadingParameterAdapter;
                if (reading != null)
                {
                    reading.ReadValue(connection);
                }
                else
                {
                    adapter.ReadValue();
                }
            }
        }

        /// <summary>
        /// Makes every adapter format its value in the culture.
        /// </summary>
        public static void ChangeLanguage(this List<IParameterAdapter> adapters, CultureInfo culture)
        {
            foreach (ReadingParameterAdapter adapter in adapters.OfType<ReadingParameterAdapter>())
            {
                adapter.CultureLanguage = culture;
            }
        }
    }
}
