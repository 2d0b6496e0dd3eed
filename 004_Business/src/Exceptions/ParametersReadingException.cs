using System;

namespace Business.Exceptions
{
    /// <summary>
    /// The parameters could not be read from the device.
    /// </summary>
    public class ParametersReadingException : BusinessExceptionBase
    {
        public ParametersReadingException(Exception innerException)
            : base("Unable to read the parameters", innerException)
        {
        }
    }
}
