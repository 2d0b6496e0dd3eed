using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Business.Entities;
using Business.Managers;
using Business.Passwords;
using ComDLL.Protocols.Uss;
using log4net;

namespace Business.CountryCode
{
    /// <summary>
    /// Reads the device's country list and country, and changes the country.
    /// </summary>
    public class CountryService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Connection connection;
        private readonly PasswordService passwordService;

        /// <summary>
        /// Initializes a new instance for the connection, with the passwords given on it.
        /// </summary>
        public CountryService(Connection connection, PasswordService passwordService)
        {
            this.connection = connection;
            this.passwordService = passwordService;
        }

        /// <summary>
        /// Tells whether the unlocked password level allows writing the country code.
        /// </summary>
        public bool CheckIfCountryChangeAlowed()
        {
            var required = connection.Inverter.Parameters.ParametersList[Connection.CountryCodeParameterNumber].Flags.PasswordLevel;
            return passwordService.GetActivePasswordLevel() >= required;
        }

        /// <summary>
        /// Reads the device's country list, in its order.
        /// </summary>
        public List<CountryEntry> ReadCountries()
        {
            connection.ReadCountries();
            return CountryRepository.Instance.Countries.Select((c, i) => new CountryEntry { Id = i, IdCountry = c.Key, Name = c.Value }).ToList();
        }

        /// <summary>
        /// Reads the device's country: its list entry, or an entry with only the code when the list
        /// has none.
        /// </summary>
        public CountryEntry ReadSelectedCountry()
        {
            int code = connection.ReadCountryCode();
            return ReadCountries().FirstOrDefault(c => c.IdCountry == code) ?? new CountryEntry { IdCountry = code };
        }

        /// <summary>
        /// Writes the country code; false when the device refuses it.
        /// </summary>
        public bool SetCountry(CountryEntry country)
        {
            try
            {
                ParameterManager.WriteParameterValue(connection, ParameterManager.GetParameterValue(connection, Connection.CountryCodeParameterNumber), country.IdCountry);
                return true;
            }
            catch (UssException exception)
            {
                Log.Warn("The device refused the country code " + country.IdCountry, exception);
                return false;
            }
        }
    }
}
