/*
 * Parses a firmware package string into major and minor versions plus a three-digit device type
 * and a two-digit device family. The customized sentinel string is not parsed. It yields an
 * instance flagged IsCustomized with all numbers left at 0. SetToLatestFirmwareVersion then lets
 * callers replace those numbers.
 */
using System;
using System.Text.RegularExpressions;
using ALTEVEL.Entities;
using Business.Constants;
using Business.Exceptions;

namespace Business.Modules.Firmware
{
    /// <summary>
    /// Represents full firmware packet version
    /// </summary>
    public class FirmwarePackageVersion : FirmwareVersion
    {
        public bool IsCustomized { get; private set; }

        public int DeviceType { get; private set; }

        public int GeneralDeviceType { get; private set; }

        public static FirmwarePackageVersion GetFirmwareVersionFromFwpString(string fwp)
        {
            if(fwp == CustomizedFwp)
            {
                return new FirmwarePackageVersion { IsCustomized = true };
            }
            
            // Strings that do not match FwPatternString are rejected before any splitting or
            // Int32.Parse.
            var matcher = new Regex(FwPatternString);
            if (!matcher.IsMatch(fwp))
            {
                throw new UnrecognizedFirmwareException(fwp);
            }

            // Segment 1 carries the device code, segment 2 the major version and segment 3 the
            // minor version. For example, segments ["A", "831x", "31", "14"] give DeviceType 831,
            // GeneralDeviceType 83 and version 31.14.
            string[] splitVersionArray = fwp.Split('-');


            int major = Int32.Parse(splitVersionArray[2]);
            int minor = Int32.Parse(splitVersionArray[3]);
            int deviceType = Int32.Parse(splitVersionArray[1].Substring(0, 3));
            int generalDeviceType = Int32.Parse(splitVersionArray[1].Substring(0, 2));

            return new FirmwarePackageVersion { MajorVersion = major, MinorVersion = minor, DeviceType = deviceType, GeneralDeviceType = generalDeviceType };
        }

        /// <summary>
        /// Replaces only the major and minor version. IsCustomized and the device type fields stay
        /// as they were.
        /// </summary>
        public void SetToLatestFirmwareVersion()
        {
            MajorVersion = InverterConstants.LatestFirmwareVersion.MajorVersion;
            MinorVersion = InverterConstants.LatestFirmwareVersion.MinorVersion;
        }
    }
}
