namespace FirmwareUpdateCore
{
    /// <summary>
    /// Stages of a firmware update; Failed, DowngradeNotAllowed and Done end it.
    /// Init, Upload, Burn and Error are the names 007 uses for the same stages.
    /// </summary>
    public enum UpdateStep
    {
        DeviceInitializing,
        FirmwareUpload,
        FirmwareBurn,
        Failed,
        DowngradeNotAllowed,
        Done,
        Init = DeviceInitializing,
        Upload = FirmwareUpload,
        Burn = FirmwareBurn,
        Error = Failed
    }
}
