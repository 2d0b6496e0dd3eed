using System.Net;
using System.Net.Sockets;
using Business.InverterScan;
using ComDLL.ConnectionSettings;
using ComDLL.Device;

namespace MultiMelriTro.Connect
{
    /// <summary>
    /// Builds the devices the program talks to and compares addresses.
    /// </summary>
    public static class InverterConnectionManager
    {
        /// <summary>
        /// Gets a (not yet connected) inverter reached with the settings.
        /// </summary>
        public static DeviceWithRtpTimeout GetInverter(EthernetConnectionSettings settings)
        {
            return new DeviceWithRtpTimeout(new ProtocolManager(settings));
        }

        /// <summary>
        /// Parses an IPv4 address; null when the text is none.
        /// </summary>
        public static IPAddress ParseIpv4(string ipAddress)
        {
            IPAddress address;
            return IPAddress.TryParse(ipAddress, out address) && address.AddressFamily == AddressFamily.InterNetwork ? address : null;
        }

        /// <summary>
        /// Whether the first IPv4 address comes after the second. False when either is no IPv4 address.
        /// </summary>
        public static bool IsGreaterThan(string ip1, string ip2)
        {
            IPAddress first = ParseIpv4(ip1);
            IPAddress second = ParseIpv4(ip2);
            return first != null && second != null && new NetworkService().IsGreaterThan(first.ToString(), second.ToString());
        }
    }
}
