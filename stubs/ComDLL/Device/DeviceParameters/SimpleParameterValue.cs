// Stand-in for ComDLL: a parameter element holding one raw value.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// A parameter element holding one raw value (before the decimal factor).
    /// </summary>
    public class SimpleParameterValue : ParameterValue
    {
        /// <summary>
        /// Initializes a new instance for the element index of the parameter.
        /// </summary>
        public SimpleParameterValue(DeviceParameter parameter, ushort index) : base(parameter, index)
        {
        }

        /// <summary>
        /// Gets or sets the raw value. As read it is boxed in the parameter's own type; any number may be
        /// assigned before a write, which converts it.
        /// </summary>
        public object Value { get; set; }
    }
}
