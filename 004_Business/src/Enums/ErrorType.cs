namespace Business.Enums
{
    /// <summary>
    /// Type of an entry of the device's error log, as the device numbers it.
    /// </summary>
    public enum ErrorType
    {
        TYPE_HINT,
        TYPE_ERROR,
        TYPE_BREAK
    }
}
