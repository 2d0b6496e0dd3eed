using InverterConfig.UI.InverterDetails;

namespace InverterConfig.ViewModelMocks
{
    /// <summary>
    /// Design-time data for the inverter details view.
    /// </summary>
    public class InverterDetailsViewModelMock : InverterDetailsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InverterDetailsViewModelMock"/> class.
        /// </summary>
        public InverterDetailsViewModelMock()
        {
            // These are fixed sample values for the design view and are never read from a device.
            DeviceType = "OblaTix 020K";
            FirmwarePackageVersion = "RFP-802R020-32-11-S";
            SerialNumber = "XX111111";
            CountryName = "Romania";
            NominalVoltage = 398.31;
            NominalFrequency = 50.01;
            MacAddress = "7CBD06010008";
        }
    }
}
