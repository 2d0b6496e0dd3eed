// Stand-in for ComDLL: a parameter access the device did not answer.
using System;

namespace ComDLL.Protocols.Uss
{
    /// <summary>
    /// The device did not answer a parameter access (no reply in time or link lost).
    /// </summary>
    public class UssNoReplyException : UssException
    {
        /// <summary>
        /// Initializes a new instance with the error text.
        /// </summary>
        public UssNoReplyException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
