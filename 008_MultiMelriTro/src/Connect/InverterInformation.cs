namespace MultiMelriTro.Connect
{
    /// <summary>
    /// What a scanned inverter reports about itself.
    /// </summary>
    public class InverterInformation
    {
        /// <summary>Gets or sets the serial number.</summary>
        public string Serial { get; set; }

        /// <summary>Gets or sets the device type.</summary>
        public string InverterType { get; set; }

        /// <summary>Gets or sets the SR firmware version.</summary>
        public string FirmwareVersion { get; set; }
    }
}
