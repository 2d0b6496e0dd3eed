using System.Net;
using System.Net.Sockets;

namespace Business.Managers
{
    /// <summary>
    /// Tells IP addresses from host names.
    /// </summary>
    public static class IPManager
    {
        /// <summary>
        /// True for an IPv4 address in dotted form with four parts, each 0 to 255 ("192.168.0.1");
        /// false for host names, shorter forms ("10.1") and anything else.
        /// </summary>
        public static bool IsIPv4(string address)
        {
            IPAddress parsed;
            return address != null
                && address.Split('.').Length == 4
                && IPAddress.TryParse(address, out parsed)
                && parsed.AddressFamily == AddressFamily.InterNetwork;
        }
    }
}
