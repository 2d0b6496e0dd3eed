/*
 * Builds a message for a device compatibility failure. It uses an old-hardware text plus a
 * download address, or a not-supported text, depending on the exception's Compatibility value.
 */
using Business.DeviceCapabilities;
using Business.Extensions;
using System;
using InverterConfig.Helpers;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class CompatibilityExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            string translatedMessage = null;
            // Expects a Business.CompatibilityException, which the factory ensures by selecting
            // this translator on that type name.
            var compatibilityException = exception as Business.CompatibilityException;

            DeviceCompatibility compatibility = compatibilityException.Compatibility;
            // Any compatibility value other than Old or Unsupported leaves translatedMessage null,
            // so null is returned.
            switch (compatibility)
            {
                case DeviceCompatibility.Old:
                    // Appends a fixed download page address after the formatted old-hardware
                    // message, separated by a space.
                    translatedMessage = Resources.Messages.OldHardwareVersion.SafeFormat(AssemblyInformation.ProductName) + " http://downloads.vendor.example/en/1TL_3TL_Downloads.html";
                    break;
                case DeviceCompatibility.Unsupported:
                    translatedMessage = Resources.Messages.HardwareNotSupported.SafeFormat(AssemblyInformation.ProductName);
                    break;
            }

            return translatedMessage;
        }
    }
}
