/*
 * Holds one process-wide map from integer country code to country name. It starts empty and is
 * cleared and refilled in place through the Countries property.
 */
using System.Collections.Generic;

namespace Business.Entities
{
    public sealed class CountryRepository
    {
        /// <summary>
        /// Private, so the static instance is the only object of this type.
        /// </summary>
        private CountryRepository()
        { }

        public static CountryRepository Instance
        {
            get { return instance; }
        }

        public Dictionary<int, string> Countries
        {
            get { return countries; }
        }

        private static readonly Dictionary<int, string> countries = new Dictionary<int, string>();
        private static readonly CountryRepository instance = new CountryRepository();

    }
}
