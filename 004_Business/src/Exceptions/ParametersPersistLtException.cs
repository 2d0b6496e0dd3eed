using System;

namespace Business.Exceptions
{
    /// <summary>
    /// The long-term parameters could not be written to the device's flash.
    /// </summary>
    public class ParametersPersistLtException : BusinessExceptionBase
    {
        public ParametersPersistLtException(Exception innerException)
            : base("Unable to persist the long-term parameters", innerException)
        {
        }
    }
}
