using System;

namespace Business.Exceptions
{
    /// <summary>
    /// The device stopped answering.
    /// </summary>
    public class DeviceNotConnectedException : BusinessExceptionBase
    {
        public DeviceNotConnectedException(Exception innerException)
            : base("The device is not connected", innerException)
        {
        }
    }
}
