using System;

namespace Business.Exceptions
{
    /// <summary>
    /// The connection to the inverter could not be opened; the cause is the inner exception.
    /// </summary>
    public class BusinessConnectException : BusinessExceptionBase
    {
        public BusinessConnectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
