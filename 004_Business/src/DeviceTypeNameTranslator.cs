using System;
using Business.Constants;

namespace Business
{
    /// <summary>
    /// Return the device's human readable name from a passed device type string
    /// </summary>
    public static class DeviceTypeNameTranslator
    {
        /// <summary>
        /// Falls back to the raw device type string when the dictionary has no entry or maps it to
        /// an empty name.
        /// </summary>
        public static string GetHumanReadableName (string deviceType)
        {
            var name = String.Empty;
            InverterTypes.InverterTypesDictionary.TryGetValue(deviceType, out name);
            if (String.IsNullOrEmpty(name)) {
                name = deviceType;
            }
            return name;
        }
    }
}
