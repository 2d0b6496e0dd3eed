namespace Business.Exceptions
{
    /// <summary>
    /// The firmware package version string has an unknown format.
    /// </summary>
    public class UnrecognizedFirmwareException : BusinessExceptionBase
    {
        public UnrecognizedFirmwareException(string firmwareString)
            : base("Unrecognized firmware package version: " + firmwareString)
        {
            FirmwareString = firmwareString;
        }

        /// <summary>
        /// The firmware package version string as the device reported it.
        /// </summary>
        public string FirmwareString { get; private set; }
    }
}
