using System;

namespace Business.Constants
{
    /// <summary>
    /// Values shared by the whole program.
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>Square root of 2, the ratio of peak to effective voltage.</summary>
        public static readonly double Sqrt2 = Math.Sqrt(2);

        /// <summary>Square root of 3, the ratio of phase-to-phase to phase-to-neutral voltage.</summary>
        public static readonly double Sqrt3 = Math.Sqrt(3);

        /// <summary>
        /// The earliest date the device accepts; stands for "not set".
        /// </summary>
        public static readonly DateTime MinimumDate = new DateTime(2000, 1, 1);

        /// <summary>
        /// The older name of <see cref="MinimumDate"/>.
        /// </summary>
        public static DateTime MinimmDate
        {
            get { return MinimumDate; }
        }
    }
}
