namespace Business.Enums
{
    /// <summary>
    /// Access levels counted up from User at 0 to SpCountryCode at 7.
    /// </summary>
    public enum PasswordLevels
    {
        User = 0,
        Einrichter,
        Service,
        Production,
        Development,
        Debug,
        SpCountrySettings,
        SpCountryCode
    }
}
