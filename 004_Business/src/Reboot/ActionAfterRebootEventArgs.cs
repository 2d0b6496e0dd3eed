using System;
using Business.Enums;

namespace Business.Reboot
{
    /// <summary>
    /// Tells reboot listeners what to do once the device is back.
    /// </summary>
    public class ActionAfterRebootEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance with the action to take.
        /// </summary>
        public ActionAfterRebootEventArgs(ActionAfterReboot action)
        {
            Action = action;
        }

        /// <summary>
        /// Gets the action to take after the reboot.
        /// </summary>
        public ActionAfterReboot Action { get; private set; }
    }
}
