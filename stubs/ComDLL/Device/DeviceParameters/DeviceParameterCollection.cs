// Stand-in for ComDLL: the parameter descriptions of a device.
using System.Collections.Generic;
using System.Linq;

namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// The parameter descriptions of a device.
    /// </summary>
    public class DeviceParameterCollection
    {
        internal DeviceParameterCollection(IEnumerable<DeviceParameter> parameters)
        {
            ParametersList = parameters.ToDictionary(p => p.ParameterNumber);
        }

        /// <summary>
        /// Gets the descriptions by parameter number.
        /// </summary>
        public Dictionary<ushort, DeviceParameter> ParametersList { get; }
    }
}
