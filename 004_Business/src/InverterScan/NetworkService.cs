/*
 * IPv4 helpers for the inverter scan: listing active non-loopback interfaces and their IPv4
 * addresses, deriving a subnet's host range, stepping and comparing addresses, pinging and
 * validating address text. Callers pass addresses as strings. Internally ipToUint turns them into
 * a uint with the first octet as the most significant byte, and reverseBytesArray turns that back
 * before an IPAddress is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using log4net;

namespace Business.InverterScan
{
    public class NetworkService
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int IpAddressLength = 4;
        private const int ArrayStartingIndex = 0;

        public IList<NetworkInterface> GetOperationalInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(
                i => 
                    i.OperationalStatus == OperationalStatus.Up && 
                    i.NetworkInterfaceType != NetworkInterfaceType.Loopback
                ).ToList();  
        }

        public string GetNextIpAddress(string ipAddress)
        {
            var ipBytes = IPAddress.Parse(ipAddress).GetAddressBytes();
            var intIp = ipToUint(ipBytes);
            var next = intIp + 1;
            var nextIp = new IPAddress(reverseBytesArray(next));
            return nextIp.ToString();
        }

        public IPAddressRange GetRangeOfSubnet(string networkAddress, string subnetMask)
        {
            var range = new IPAddressRange();
            var net = GetNetAddress(IPAddress.Parse(networkAddress).GetAddressBytes(), IPAddress.Parse(subnetMask).GetAddressBytes());
            var broadcast = GetBroadcastAddress(IPAddress.Parse(networkAddress).GetAddressBytes(), IPAddress.Parse(subnetMask).GetAddressBytes());
            var ulongNetAddr = ipToUint(net);
            var ulongBroadcast = ipToUint(broadcast);
            ulongNetAddr++;
            ulongBroadcast--;
            range.Start = new IPAddress(reverseBytesArray(ulongNetAddr)).ToString();
            range.End = new IPAddress(reverseBytesArray(ulongBroadcast)).ToString();
            return range;
        }

        public List<UnicastIPAddressInformation> GetUnicastAddressInformation(NetworkInterface nInterface)
        {
            if (nInterface == null)
            {
                return new List<UnicastIPAddressInformation>();
            }

            var props = nInterface.GetIPProperties();
            var ipv4Addresses =
                props.UnicastAddresses.Where(
                    ua => ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                          && !IPAddress.IsLoopback(ua.Address)).ToList();
            return ipv4Addresses;
        }

        /// <summary>
        /// Byte-wise AND of address and mask. The result always has 4 bytes, so both inputs are
        /// expected to be IPv4 byte arrays.
        /// </summary>
        public static byte[] GetNetAddress(byte[] ipAddress, byte[] mask)
        {
            var netAddr = new byte[IpAddressLength];

            for (var i = 0; i < ipAddress.Length; i++)
            {
                netAddr[i] = (byte)(ipAddress[i] & mask[i]);
            }

            return netAddr;
        }

        public static byte[] GetBroadcastAddress(byte[] ipAddress, byte[] mask)
        {
            var bdcAddress = new byte[IpAddressLength];

            for (var i = 0; i < ipAddress.Length; i++)
            {
                bdcAddress[i] = (byte)(ipAddress[i] | (byte)~mask[i]);
            }

            return bdcAddress;
        }

        /// <summary>
        /// Sends one ping with a 3000 ms timeout; any status other than Success counts as
        /// unreachable.
        /// </summary>
        public bool TryPingInverter(string ipAddress)
        {
            var pingSender = new Ping();
            var reply = pingSender.Send(ipAddress, 3000);
            if (reply.Status != IPStatus.Success)
            {
                Log.DebugFormat("No response for ping from {0}", ipAddress);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Only checks that IPAddress.TryParse accepts the text, so IPv6 text and any shortened
        /// forms it accepts also pass.
        /// </summary>
        public bool IsValidIpAddress(string ipAddress)
        {
            if (string.IsNullOrWhiteSpace(ipAddress))
            {
                return false;
            }

            IPAddress ip;
            IPAddress.TryParse(ipAddress, out ip);

            return ip != null;
        }

        public bool IsGreaterThan(string ip1, string ip2)
        {
            var ip1Bytes = IPAddress.Parse(ip1).GetAddressBytes();
            var ip2Bytes = IPAddress.Parse(ip2).GetAddressBytes();
            var ip1Int = ipToUint(ip1Bytes);
            var ip2Int = ipToUint(ip2Bytes);
            return ip1Int > ip2Int;
        }

        /// <summary>
        /// BitConverter uses host byte order. On a little-endian host, reversing puts the first
        /// octet in the lowest byte, which is the layout the IPAddress long constructor reads as
        /// network order.
        /// </summary>
        private static uint reverseBytesArray(uint ip)
        {
            var ipBytesArray = BitConverter.GetBytes(ip);
            ipBytesArray = ipBytesArray.Reverse().ToArray();
            return (uint)BitConverter.ToInt32(ipBytesArray, ArrayStartingIndex);
        }

        private static uint ipToUint(byte[] ipBytes)
        {
            var byteConverter = new ByteConverter();
            uint ipInt = 0;
            var radix = 8 * (IpAddressLength - 1);
            foreach (var t in ipBytes)
            {
                if (ipInt == 0)
                {
                    ipInt = (uint)byteConverter.ConvertTo(t, typeof(uint)) << radix;
                    radix = radix - 8;
                }
                else
                {
                    if (radix >= 8)
                    {
                        ipInt += ((uint)byteConverter.ConvertTo(t, typeof(uint)) << radix);
                    }
                    else
                    {
                        ipInt += ((uint)byteConverter.ConvertTo(t, typeof(uint)));
                    }

                    radix = radix - 8;
                }
            }

            return ipInt;
        }
    }
}
