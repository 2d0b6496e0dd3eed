using System;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// Thrown when parameters could not be saved to a device; Reason tells why.
    /// </summary>
    public class SavingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SavingException"/> class.
        /// </summary>
        /// <param name="reason">Why the saving failed.</param>
        /// <param name="message">The message.</param>
        /// <param name="source">The parameter or part that failed.</param>
        public SavingException(SaveFailReason reason, string message, string source)
            : base(message)
        {
            this.Reason = reason;
            this.Source = source;
        }

        /// <summary>
        /// Gets why the saving failed.
        /// </summary>
        public SaveFailReason Reason { get; private set; }
    }
}
