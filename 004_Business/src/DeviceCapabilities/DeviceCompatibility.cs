namespace Business.DeviceCapabilities
{
    /// <summary>
    /// Whether the program can work with a device. Callers use several sets of names; the members
    /// that mean the same thing are the same value.
    /// </summary>
    public enum DeviceCompatibility
    {
        Compatible = 0,
        COMPATIBLE = Compatible,
        VersionMatch = Compatible,
        Old = 1,
        OldDeviceHardware = Old,
        WrongVersion = Old,
        Update_Incompatible = Old,
        Unsupported = 2,
        NoSupport = Unsupported,
        NOT_COMPATIBLE = Unsupported,
        Failure = Unsupported
    }
}
