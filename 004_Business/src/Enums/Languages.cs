namespace Business.Enums
{
    /// <summary>
    /// The languages the program's texts come in; each value is the culture's LCID.
    /// </summary>
    public enum Languages
    {
        English = 9
    }
}
