/*
 * Pairs a parameter number and one array index with a value, optionally with a password level. The
 * three-argument constructor leaves PwdLevel at the enum default.
 */
using ComDLL.Device.DeviceParameters;

namespace Business.Entities
{
    public class ParameterIdAndIndex
    {
        public ParameterIdAndIndex(ushort parameterNumber, byte pnuIndex, double value, PasswordLevel level)
        {
            Id = parameterNumber;
            Index = pnuIndex;
            Value = value;
            PwdLevel = level;
        }

        public ParameterIdAndIndex(ushort parameterNumber, byte pnuIndex, double value)
        {
            Id = parameterNumber;
            Index = pnuIndex;
            Value = value;
        }

        public ushort Id { get; set; }
        /// <summary>
        /// A byte, so only indices 0 to 255 fit.
        /// </summary>
        public byte Index { get; set; }
        public double Value { get; set; }
        public PasswordLevel PwdLevel { get; set; }
    }
}
