// Stand-in for ComDLL: flags of a parameter.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// Flags of a parameter.
    /// </summary>
    public class ParameterFlags
    {
        /// <summary>
        /// Gets the password level needed to write the parameter.
        /// </summary>
        public PasswordLevel PasswordLevel { get; internal set; }

        /// <summary>
        /// Gets whether the parameter is kept in flash.
        /// </summary>
        public bool IsStorable { get; internal set; }
    }
}
