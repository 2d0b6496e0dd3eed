/*
 * Builds the unrecognised-firmware message by inserting the exception's FirmwareString.
 */
using Business.Extensions;
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class UnrecognizedFirmwareExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            // Requires the exception to be an UnrecognizedFirmwareException, which the factory
            // selects by that type name.
            var baseException = exception as Business.Exceptions.UnrecognizedFirmwareException;
            return Resources.Messages.UnrecognizedFirmwareException.SafeFormat(baseException.FirmwareString);
        }
    }
}
