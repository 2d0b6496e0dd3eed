using System;
using ComDLL.Device.DeviceParameters;

namespace Business.Passwords
{
    /// <summary>
    /// Tells the new password level unlocked on the device.
    /// </summary>
    public class PasswordLevelChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance with the new level.
        /// </summary>
        public PasswordLevelChangedEventArgs(PasswordLevel passwordLevel)
        {
            PasswordLevel = passwordLevel;
        }

        /// <summary>
        /// Gets the password level now unlocked.
        /// </summary>
        public PasswordLevel PasswordLevel { get; private set; }
    }
}
