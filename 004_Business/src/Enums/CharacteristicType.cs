namespace Business.Enums
{
    /// <summary>
    /// Whether a reactive power characteristic is lagging or leading. Callers use two sets of names;
    /// they get distinct values because both callers list the members with Enum.GetValues into
    /// dictionaries, which a shared value would enter twice.
    /// </summary>
    public enum CharacteristicType
    {
        Lagging = 0,
        Leading = 1,
        CHARACT_LAGGING = 2,
        CHARACT_LEADING = 3
    }
}
