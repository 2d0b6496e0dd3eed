using System;

namespace Business.Exceptions
{
    /// <summary>
    /// A parameter could not be written to the device; the inner exception tells why.
    /// </summary>
    public class ParametersSavingException : BusinessExceptionBase
    {
        public ParametersSavingException(ushort parameterNumber, Exception innerException)
            : base("Unable to save parameter " + parameterNumber, innerException)
        {
            ParameterNumber = parameterNumber;
        }

        /// <summary>
        /// The parameter that could not be written.
        /// </summary>
        public ushort ParameterNumber { get; private set; }
    }
}
