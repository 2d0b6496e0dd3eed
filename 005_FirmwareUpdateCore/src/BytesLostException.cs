using System;

namespace FirmwareUpdateCore
{
    /// <summary>
    /// Thrown when the device holds another byte count than was sent to it.
    /// </summary>
    public class BytesLostException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public BytesLostException(string message)
            : base(message)
        {
        }
    }
}
