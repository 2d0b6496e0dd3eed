/*
 * Shared constants for error events: text prefixes for new and acknowledged entries, and a fixed
 * set of error codes held as a blacklist.
 */
using System.Collections.Generic;

namespace Business.ErrorEvents
{
    public static class ErrorEventConstants
    {
        public const string NEW_PREFIX = "New: ";
        public const string ACK_PREFIX = "Ack:";
        private static List<ulong> blacklistedErrorCodes = new List<ulong>
            {1048578, 589825, 655616, 1048592, 1048593, 1048594, 1048595, 1048596, 1048580, 69638, 589905, 589904, 589920, 589874, 589922};

        /// <summary>
        /// Returns the one shared list instance, so a change made through it affects every caller.
        /// </summary>
        public static List<ulong> BlacklistedErrorCodes
        {
            get { return blacklistedErrorCodes; }
        }
    }
}
