// Stand-in for ComDLL: the password level that protects a parameter.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// The password level that protects a parameter. User .. SpCountryCode keep the names and values of
    /// Business.Enums.PasswordLevels; CountrySettingsPassword and CountryPassword are other callers' names
    /// for two of them, declared last so that ToString gives the first name on .NET Framework and .NET.
    /// </summary>
    public enum PasswordLevel
    {
        /// <summary>No password has been entered.</summary>
        NoPasswordSet = -1,

        /// <summary>No password needed.</summary>
        User = 0,

        /// <summary>Installer.</summary>
        Einrichter = 1,

        /// <summary>Service.</summary>
        Service = 2,

        /// <summary>Production.</summary>
        Production = 3,

        /// <summary>Development.</summary>
        Development = 4,

        /// <summary>Debug.</summary>
        Debug = 5,

        /// <summary>Country settings.</summary>
        SpCountrySettings = 6,

        /// <summary>Country code.</summary>
        SpCountryCode = 7,

        /// <summary>MICE.</summary>
        Mice = 8,

        /// <summary>INEP.</summary>
        Inep = 9,

        /// <summary>Normal user (design-time mock).</summary>
        NORMAL_USER = 10,

        /// <summary>Test laboratory (design-time mock).</summary>
        TEST_LAB = 11,

        /// <summary>Same as <see cref="SpCountrySettings"/>.</summary>
        CountrySettingsPassword = SpCountrySettings,

        /// <summary>Same as <see cref="SpCountryCode"/>.</summary>
        CountryPassword = SpCountryCode
    }
}
