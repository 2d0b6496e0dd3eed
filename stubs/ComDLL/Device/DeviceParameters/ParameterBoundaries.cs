// Stand-in for ComDLL: the limits of a parameter.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// The limits of a parameter, boxed in the parameter's own type (raw, before the decimal factor).
    /// </summary>
    public class ParameterBoundaries
    {
        /// <summary>
        /// Gets the lower limit.
        /// </summary>
        public object LowerLimit { get; internal set; }

        /// <summary>
        /// Gets the upper limit.
        /// </summary>
        public object UpperLimit { get; internal set; }
    }
}
