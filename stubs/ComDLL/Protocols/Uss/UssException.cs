// Stand-in for ComDLL: a parameter access the device refused.
using System;

namespace ComDLL.Protocols.Uss
{
    /// <summary>
    /// The device refused a parameter access or a password; the message is the device's error text.
    /// </summary>
    public class UssException : Exception
    {
        /// <summary>
        /// Initializes a new instance with the error text.
        /// </summary>
        public UssException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
