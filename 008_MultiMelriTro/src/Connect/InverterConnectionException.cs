using System;

namespace MultiMelriTro.Connect
{
    /// <summary>
    /// This class represents the InverterConnectionException class.
    /// </summary>
    public class InverterConnectionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the InverterConnectionException class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public InverterConnectionException(string message, string name) : this(message, name, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InverterConnectionException class.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="inner">
        /// Inner exception.
        /// </param>
        public InverterConnectionException(string message, string name, Exception inner) : base(message, inner)
        {
            // The unit name is kept apart from the message so callers can report which named unit
            // failed. It may be null, because the constructor does not check it.
            this.InverterName = name;
        }

        /// <summary>
        /// Gets the InverterName.
        /// </summary>
        public string InverterName { get; private set; }
    }
}
