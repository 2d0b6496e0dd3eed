/*
 * Serializable record of a scanned inverter's address, port, serial, type and compatibility.
 */
using System;
using Business.DeviceCapabilities;

namespace Business.InverterScan
{
    [Serializable]
    public class InverterScanRecord
    {
        public string IPAddress { get; set; }

        public ushort Port { get; set; }

        public string Serial { get; set; }

        public string InverterType { get; set; }

        public DeviceCompatibility Compatibility { get; set; }

        /// <summary>
        /// Two records are equal when IP address, serial and type match; Port and Compatibility are
        /// ignored. Any other object falls back to base equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var inv = obj as InverterScanRecord;
            if (inv == null)
            {
                return base.Equals(obj);
            }

            return IPAddress == inv.IPAddress && Serial == inv.Serial && InverterType == inv.InverterType;
        }
    }
}
