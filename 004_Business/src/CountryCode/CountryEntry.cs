namespace Business.CountryCode
{
    /// <summary>
    /// One entry of the device's country list: a country code with its grid code and name.
    /// </summary>
    public class CountryEntry
    {
        /// <summary>
        /// Gets or sets the position of the entry in the device's list.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the country code (parameter 600, index 0).
        /// </summary>
        public int IdCountry { get; set; }

        /// <summary>
        /// Gets or sets the grid code (parameter 600, index 1).
        /// </summary>
        public int IdGridCode { get; set; }

        /// <summary>
        /// Gets or sets the country name.
        /// </summary>
        public string Name { get; set; }
    }
}
