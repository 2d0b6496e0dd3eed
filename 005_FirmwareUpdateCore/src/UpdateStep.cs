namespace FirmwareUpdateCore
{
    /// <summary>
    /// Stages of a firmware update; Failed, DowngradeNotAllowed and Done end it.
    /// </summary>
    public enum UpdateStep
    {
        DeviceInitializing,
        FirmwareUpload,
        FirmwareBurn,
        Failed,
        DowngradeNotAllowed,
        Done
    }
}
