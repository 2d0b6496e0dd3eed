/*
 * Turns a country-list string into entries of the shared CountryRepository and looks names up by
 * numeric code. InitCountries must run before GetCountryName can find anything.
 */
using System;
using System.Linq;
using System.Reflection;
using log4net;
using Business.Entities;

namespace Business.Managers
{
    public static class CountryManager
    {
        #region Private Fields

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private Fields

        #region Manager methods

        /// <summary>
        /// Gets the name of the country.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        public static string GetCountryName(int countryCode)
        {
            // An unknown code leaves this null, and null is returned.
            string countryName = null;

            if (CountryRepository.Instance.Countries.ContainsKey(countryCode))
            {
                countryName = CountryRepository.Instance.Countries[countryCode];
            }

            return countryName;
        }

        /// <summary>
        /// Inits the countries.
        /// </summary>
        /// <param name="countryData">The country data.</param>
        public static void InitCountries(string countryData)
        {
            // The table is cleared before parsing, so input that fails part-way leaves it empty or
            // only partly filled.
            CountryRepository.Instance.Countries.Clear();

            // Drops the first character and the last two, then all quotes. For example,
            // [{"1","A","7"},{"2","B","8"}] becomes {1,A,7},{2,B,8. Input shorter than two
            // characters makes Substring throw.
            countryData = countryData.Substring(1, countryData.Length - 3).Replace("\"", string.Empty);

            string[] countryStrings = countryData.Split(new string[] { "},{" },
                    StringSplitOptions.RemoveEmptyEntries);

            Console.WriteLine(countryData);

            // Field 2 is the code and field 1 is the name, so the {1,A,7},{2,B,8 example yields
            // 7→A and 8→B. A stray brace in field 0 is never read, but a comma inside a name
            // shifts the fields.
            foreach (var countryRecord in (countryStrings.Select(country => new { countryRecord = country.Split(',') })).Select(a => new object[] { a.countryRecord[2], a.countryRecord[1] }))
            {
                // A repeated code makes Add throw ArgumentException, and a non-numeric code makes
                // int.Parse throw FormatException.
                CountryRepository.Instance.Countries.Add(int.Parse(countryRecord[0] as string), countryRecord[1] as string);
            }
        }

        #endregion Manager methods
    }
}
