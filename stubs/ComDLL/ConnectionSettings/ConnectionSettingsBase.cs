// Stand-in for ComDLL: base of the settings a device is reached with.
namespace ComDLL.ConnectionSettings
{
    /// <summary>
    /// Settings that tell how to reach one device.
    /// </summary>
    public abstract class ConnectionSettingsBase
    {
    }
}
