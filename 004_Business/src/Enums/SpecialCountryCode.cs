namespace Business.Enums
{
    /// <summary>
    /// Two country codes, Japan at 50 Hz and 60 Hz, fixed at 107 and 108.
    /// </summary>
    public enum SpecialCountryCode
    {
        Japan50Hz = 107,
        Japan60Hz = 108
    }
}
