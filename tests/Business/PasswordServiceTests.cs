using System.Linq;
using System.Net;
using Business.CountryCode;
using Business.Passwords;
using ComDLL.Device.DeviceParameters;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class PasswordServiceTests
    {
        [Fact]
        public void SendPasswordToDevice_RaisesTheLevel_SoTheProtectedCountryCodeCanBeWritten()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                var passwords = new PasswordService { Connection = connection };
                var countries = new CountryService(connection, passwords);
                var france = countries.ReadCountries().Single(c => c.Name == "France");
                PasswordLevelChangedEventArgs changed = null;
                passwords.PasswordLevelChanged += (s, e) => changed = e;

                Assert.False(countries.CheckIfCountryChangeAlowed());
                Assert.False(countries.SetCountry(france));

                passwords.SecurePassword = new[] { "1", "7777" }.Select(p => new NetworkCredential(string.Empty, p).SecurePassword).ToArray();
                passwords.SendPasswordToDevice();

                Assert.Equal(PasswordLevel.SpCountryCode, changed.PasswordLevel);
                Assert.True(countries.CheckIfCountryChangeAlowed());
                Assert.True(countries.SetCountry(france));
                Assert.Equal("France", connection.ReadCountryName());
            }
        }
    }
}
