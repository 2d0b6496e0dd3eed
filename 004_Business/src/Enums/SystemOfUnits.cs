namespace Business.Enums
{
    /// <summary>
    /// The system of units values are shown in; US is the older name of Imperial.
    /// </summary>
    public enum SystemOfUnits
    {
        Metric = 0,
        Imperial = 1,
        US = Imperial
    }
}
