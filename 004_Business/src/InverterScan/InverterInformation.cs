/*
 * Identification read from a detected inverter during a scan. ScanService sets InverterType to the
 * name read from the device and InverterTypeCode to its device type; the name can be null.
 */
using Business.DeviceCapabilities;

namespace Business.InverterScan
{
    public class InverterInformation
    {
        public InverterInformation() : this(null, null)
        {
        }

        public InverterInformation(string serial, string inverterType)
        {
            Serial = serial;
            InverterType = inverterType;
        }

        public string Serial { get; set; }

        public string InverterType { get; set; }

        public string InverterTypeCode { get; set; }

        public DeviceCompatibility Compatibility { get; set; }
    }
}
