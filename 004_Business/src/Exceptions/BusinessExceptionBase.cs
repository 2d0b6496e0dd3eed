using System;

namespace Business.Exceptions
{
    /// <summary>
    /// Base of the exceptions the business layer throws; the program maps them to user messages.
    /// </summary>
    public class BusinessExceptionBase : Exception
    {
        public BusinessExceptionBase(string message) : base(message)
        {
        }

        public BusinessExceptionBase(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The message text, for display.
        /// </summary>
        public string MessageText
        {
            get { return Message; }
        }
    }
}
