/*
 * Turns a device compatibility result into the message text shown to the user, inserting the
 * product name where the message needs it.
 */
namespace InverterConfig.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Business.Extensions;

    public class CompatibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = string.Empty;
            // Unboxing requires the value to be a DeviceCompatibility; null or another type
            // throws.
            var compatibliltyResult = (Business.DeviceCapabilities.DeviceCompatibility)value;

            switch (compatibliltyResult)
            {
                case Business.DeviceCapabilities.DeviceCompatibility.VersionMatch:
                    stringValue = Resources.Messages.DeviceCompatible;
                    break;
                case Business.DeviceCapabilities.DeviceCompatibility.OldDeviceHardware:
                    string text = Resources.Messages.OldHardwareVersion.SafeFormat(Helpers.AssemblyInformation.ProductName);
                    // Only the part before the first '.' is kept, so a formatted message 'A. B.'
                    // becomes 'A'.
                    stringValue = text.Split(new Char[] { '.' })[0];
                    break;
                case Business.DeviceCapabilities.DeviceCompatibility.Failure:
                    stringValue = Resources.Messages.HardwareNotSupported.SafeFormat(Helpers.AssemblyInformation.ProductName);
                    break;
            }

            // Any result not matched above yields an empty string.
            return stringValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
