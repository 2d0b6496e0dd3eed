// Stand-in for ComDLL: an RTP command the device refused.
using System;

namespace ComDLL.Protocols.Rtp
{
    /// <summary>
    /// The device refused an RTP command; the message is the device's error text.
    /// </summary>
    public class RtpException : Exception
    {
        /// <summary>
        /// Initializes a new instance with the device's error text.
        /// </summary>
        public RtpException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
