using System.Collections.Generic;
using ComDLL.Device.DeviceParameters;

namespace ALTEVEL.Data
{
    /// <summary>
    /// The parameter values of one parameter list file, in file order.
    /// </summary>
    public class ParameterList
    {
        private readonly List<ParameterValue> values = new List<ParameterValue>();

        /// <summary>
        /// Adds a value at the end of the list.
        /// </summary>
        /// <param name="value">The parameter value.</param>
        public void Add(ParameterValue value)
        {
            this.values.Add(value);
        }

        /// <summary>
        /// Gets all values of the list.
        /// </summary>
        /// <returns>A new list holding the values in file order.</returns>
        public List<ParameterValue> GetAllParameterValues()
        {
            return new List<ParameterValue>(this.values);
        }

        /// <summary>
        /// Gets the number of values in the list.
        /// </summary>
        /// <returns>The number of values.</returns>
        public int Count()
        {
            return this.values.Count;
        }
    }
}
