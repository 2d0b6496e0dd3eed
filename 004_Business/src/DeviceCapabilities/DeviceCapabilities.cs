using System.Collections.Generic;
using Business.PowerReduction;

namespace Business.DeviceCapabilities
{
    /// <summary>
    /// What the program offers for the connected device.
    /// </summary>
    public class DeviceCapabilities
    {
        /// <summary>
        /// Gets or sets the grid monitoring functions, one tab each, in tab order.
        /// </summary>
        public List<GridOptions> GridOptions { get; set; }

        /// <summary>
        /// Gets or sets how power is reduced at over-frequency.
        /// </summary>
        public FrequencyType FrequencyType { get; set; }

        /// <summary>
        /// Gets or sets whether the device can scan for participants (SCBs) on its bus.
        /// </summary>
        public bool SCBScan { get; set; }

        /// <summary>
        /// Gets or sets whether the device runs customized firmware.
        /// </summary>
        public bool CustomizedFirmware { get; set; }
    }
}
