// Stand-in for ComDLL: the device answered a request with an error.
using System;

namespace ComDLL.Connection
{
    /// <summary>
    /// The device refused a request; the message is the device's error text.
    /// </summary>
    internal class DeviceReplyException : Exception
    {
        /// <summary>
        /// Initializes a new instance with the device's error text.
        /// </summary>
        public DeviceReplyException(string message) : base(message)
        {
        }
    }
}
