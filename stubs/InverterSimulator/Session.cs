// Stand-in for the inverter: what the device keeps per connection.
using System.Collections.Generic;
using ComDLL.Device.DeviceParameters;

namespace InverterSimulator
{
    /// <summary>
    /// What the device keeps for one connection: the password levels unlocked on it.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Gets the password levels unlocked by passwords sent on this connection.
        /// </summary>
        public HashSet<PasswordLevel> Unlocked { get; } = new HashSet<PasswordLevel>();
    }
}
