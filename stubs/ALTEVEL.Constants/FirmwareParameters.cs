// Stand-in for the ALTEVEL.Constants library.
namespace ALTEVEL.Constants
{
    /// <summary>
    /// Firmware-dependent facts about device parameters.
    /// </summary>
    public static class FirmwareParameters
    {
        /// <summary>
        /// The variable angular offset parameter.
        /// </summary>
        public static class VariableAngularOffset
        {
            /// <summary>
            /// Whether the connected device runs a firmware later than 29.21.
            /// </summary>
            public static bool IsFirmwarePost_29_21 { get; set; }
        }

        /// <summary>
        /// The manual reset configuration parameter: one option for each kind of trip, at
        /// indexes 0 to 5.
        /// </summary>
        public static class ManualResetConfig
        {
            /// <summary>
            /// The parameter number.
            /// </summary>
            public const ushort Id = 1230;
        }
    }
}
