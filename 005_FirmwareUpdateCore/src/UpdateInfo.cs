using System;
using System.Collections.Generic;

namespace FirmwareUpdateCore
{
    /// <summary>
    /// One status report of a running firmware update.
    /// </summary>
    public class UpdateInfo
    {
        /// <summary>
        /// The stage the update has reached.
        /// </summary>
        public UpdateStep UpdateStep { get; set; }

        /// <summary>
        /// The error that ended the update, if any.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// The device's XML reply to the burn or status command.
        /// </summary>
        public string UpdateStatusXml { get; set; }

        /// <summary>
        /// Error codes the device reported.
        /// </summary>
        public List<int> ErrorCodes { get; set; } = new List<int>();
    }
}
