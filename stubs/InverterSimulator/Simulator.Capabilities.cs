// Stand-in for the inverter: its command list, active country settings and unlocked password level.
using System.Collections.Generic;
using System.Linq;
using ComDLL.Device.DeviceParameters;

namespace InverterSimulator
{
    /// <summary>
    /// Capability commands.
    /// </summary>
    public partial class Simulator
    {
        /// <summary>
        /// Gets the country settings (monitoring and derating functions, by number) active on the
        /// inverter: by default voltage, frequency, average voltage and phase-to-phase cut-off, fault
        /// ride-through, over-frequency reduction with three increase factors and waiting period, ROCOF.
        /// </summary>
        public List<int> CountrySettings { get; } = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 13 };

        [Command("DORBETEC.GetCommandList")]
        private string GetCommandList(Session session, Arguments args)
        {
            return "{" + string.Join(",", handlers.Keys.Where(k => k.StartsWith("DORBETEC.", System.StringComparison.Ordinal)).OrderBy(k => k, System.StringComparer.Ordinal)) + "}";
        }

        [Command("DORBETEC.GetDeviceCapabilities")]
        private string GetDeviceCapabilities(Session session, Arguments args)
        {
            return "{" + string.Join(",", CountrySettings) + "}";
        }

        [Command("DORBETEC.GetPasswordLevel")]
        private string GetPasswordLevel(Session session, Arguments args)
        {
            return session.Unlocked.DefaultIfEmpty(PasswordLevel.User).Max().ToString();
        }
    }
}
