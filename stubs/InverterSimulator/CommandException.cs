// Stand-in for the inverter: a command the device refuses.
using System;

namespace InverterSimulator
{
    /// <summary>
    /// Thrown by a handler to refuse a command; the message goes back as "ERR message".
    /// </summary>
    public class CommandException : Exception
    {
        /// <summary>
        /// Initializes a new instance with the error text.
        /// </summary>
        public CommandException(string message) : base(message)
        {
        }
    }
}
