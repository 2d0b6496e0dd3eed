using System;
using System.Collections.Generic;
using System.Linq;

namespace MultiMelriTro.Helpers
{
    /// <summary>
    /// Stores address lists in one settings string.
    /// </summary>
    public static class IpAddressHelper
    {
        private const char Separator = ';';

        /// <summary>
        /// Splits a stored list; a null or empty text gives an empty list.
        /// </summary>
        public static List<string> UnpackIpAddressList(string packedList)
        {
            return (packedList ?? string.Empty).Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList();
        }

        /// <summary>
        /// Joins a list into one text for storing.
        /// </summary>
        public static string PackIpAddressList(List<string> addresses)
        {
            return string.Join(Separator.ToString(), addresses);
        }
    }
}
