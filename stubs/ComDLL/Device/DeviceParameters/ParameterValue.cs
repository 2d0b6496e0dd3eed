// Stand-in for ComDLL: the value of one element of a parameter.
namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// The value of one element (index) of a parameter.
    /// </summary>
    public abstract class ParameterValue
    {
        /// <summary>
        /// Initializes a new instance for the element index of the parameter.
        /// </summary>
        protected ParameterValue(DeviceParameter parameter, ushort index)
        {
            Parameter = parameter;
            Index = index;
        }

        /// <summary>
        /// Gets the parameter's description.
        /// </summary>
        public DeviceParameter Parameter { get; }

        /// <summary>
        /// Gets the parameter number.
        /// </summary>
        public ushort ParameterNumber => Parameter.ParameterNumber;

        /// <summary>
        /// Gets the element index.
        /// </summary>
        public ushort Index { get; }
    }
}
