using Business.CountryCode;
using InverterConfig.UI.CountryCode;

namespace InverterConfig.ViewModelMocks
{
    /// <summary>
    /// Design-time data for the country code window.
    /// </summary>
    public class CountryCodeWindowViewModelMock : CountryCodeWindowViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CountryCodeWindowViewModelMock"/> class.
        /// </summary>
        public CountryCodeWindowViewModelMock()
            : base(null, null, null)
        {
            // Clears whatever the base constructor loaded so the designer shows only these sample
            // entries.
            Countries.Clear();
            Countries.Add(new CountryEntry{Id = 1, Name = "Belgium"});
            Countries.Add(new CountryEntry { Id = 2, Name = "Burkina Faso" });
            // The long name checks how the layout handles overflowing text.
            Countries.Add(new CountryEntry { Id = 3, Name = "Watchamcallit long country name" });
            // Tells bindings to re-read IsEnabled after the list has been filled.
            RaisePropertyChanged("IsEnabled");
        }
    }
}
