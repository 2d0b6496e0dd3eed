// Stand-in for ComDLL: the description of a parameter.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ComDLL.Device.DeviceParameters
{
    /// <summary>
    /// The description of a parameter: number, array size, type, decimal factor, limits and flags.
    /// </summary>
    public class DeviceParameter
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
        {
            { "byte", typeof(byte) }, { "sbyte", typeof(sbyte) }, { "short", typeof(short) }, { "ushort", typeof(ushort) },
            { "int", typeof(int) }, { "uint", typeof(uint) }, { "float", typeof(float) }, { "string", typeof(string) }
        };

        private Type valueType;

        /// <summary>
        /// Gets the parameter number.
        /// </summary>
        public ushort ParameterNumber { get; private set; }

        /// <summary>
        /// Gets the number of elements (indexes).
        /// </summary>
        public ushort ArraySize { get; private set; }

        /// <summary>
        /// Gets the power of ten of the decimal factor (-2 means two decimals).
        /// </summary>
        public int DecimalFactorLevel { get; private set; }

        /// <summary>
        /// Gets the factor that turns a raw value into the real one, e.g. 0.01.
        /// </summary>
        public double DecimalFactor => Math.Pow(10, DecimalFactorLevel);

        /// <summary>
        /// Gets the limits.
        /// </summary>
        public ParameterBoundaries Boundaries { get; private set; }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        public ParameterFlags Flags { get; private set; }

        internal static DeviceParameter FromDescription(string[] fields)
        {
            var parameter = new DeviceParameter
            {
                ParameterNumber = ushort.Parse(fields[0], CultureInfo.InvariantCulture),
                ArraySize = ushort.Parse(fields[1], CultureInfo.InvariantCulture),
                valueType = Types[fields[2]],
                DecimalFactorLevel = int.Parse(fields[3], CultureInfo.InvariantCulture)
            };
            parameter.Boundaries = new ParameterBoundaries { LowerLimit = parameter.Parse(fields[4]), UpperLimit = parameter.Parse(fields[5]) };
            parameter.Flags = new ParameterFlags
            {
                PasswordLevel = (PasswordLevel)int.Parse(fields[6], CultureInfo.InvariantCulture),
                IsStorable = fields[7] == "1"
            };
            return parameter;
        }

        internal static string Format(object typed)
        {
            return System.Convert.ToString(typed, CultureInfo.InvariantCulture);
        }

        internal object Parse(string raw)
        {
            return System.Convert.ChangeType(raw, valueType, CultureInfo.InvariantCulture);
        }

        internal object Convert(object value)
        {
            return System.Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
        }
    }
}
