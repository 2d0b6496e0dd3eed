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
    }
}
