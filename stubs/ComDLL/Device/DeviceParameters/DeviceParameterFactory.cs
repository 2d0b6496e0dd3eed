// Stand-in for ComDLL: descriptions of parameters that come from a file rather than from a device.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// Creates descriptions of parameters known only by their number (e.g. read from a parameter list file).
    /// </summary>
    public static class DeviceParameterFactory
    {
        /// <summary>
        /// Creates the description of a parameter known only by its number; its values are held as text,
        /// which a write converts to the type of the device's own parameter.
        /// </summary>
        public static DeviceParameter FromNumber(ushort parameterNumber)
        {
            return DeviceParameter.FromDescription(new[] { parameterNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), "1", "string", "0", string.Empty, string.Empty, "0", "0" });
        }
    }
}
