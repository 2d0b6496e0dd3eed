using System.Linq;
using Business.CountryCode;
using Business.Passwords;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class CountryServiceTests
    {
        [Fact]
        public void ReadCountries_ListsTheDevicesCountries_AndItsCountryIsNamed()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var service = new CountryService(connection, new PasswordService { Connection = connection });

                Assert.Equal(new[] { "France", "Spain", "Italy", "United Kingdom", "Germany" }, service.ReadCountries().Select(c => c.Name));
                Assert.Equal("Germany", connection.ReadCountryName());
                Assert.Equal(49, service.ReadSelectedCountry().IdCountry);
                Assert.True(connection.IsCountryCodeSet());
            }
        }
    }
}
