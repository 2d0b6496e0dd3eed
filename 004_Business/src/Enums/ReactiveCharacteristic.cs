namespace Business.Enums
{
    /// <summary>
    /// How a reactive power characteristic runs between its points.
    /// </summary>
    public enum ReactiveCharacteristic
    {
        Hysteresis,
        Linear
    }
}
