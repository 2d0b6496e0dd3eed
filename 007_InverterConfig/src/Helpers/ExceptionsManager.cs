/*
 * Turns a business-layer exception into a user-facing message. It tests the exception against a
 * series of exception types and formats the matching localized Messages text with that exception's
 * details. HandleException is the single entry point, and each check assigns the message only when
 * its as-cast succeeds.
 */
using Business.Exceptions;
using Business.Managers;
using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    public static class ExceptionsManager
    {
        #region Public members

        #region Methods

        /// <summary>
        /// A null argument makes every cast yield null, so the result is the empty string. The same
        /// happens for any BusinessExceptionBase subtype not tested below.
        /// </summary>
        public static string HandleException(BusinessExceptionBase exception)
        {
            string message = string.Empty;

            // The checks are independent ifs, not else-ifs, so if an exception matched more than
            // one type, the last matching block would decide the message.
            var typeException = exception as DeviceTypeNotSupportedException;
            if (typeException != null)
            {
                message = StringManager.SafeFormat(Messages.DeviceTypeNotSupportedException, typeException.DeviceType);
            }
            var firmwareEx = exception as IncorrectFirmwareException;
            if (firmwareEx != null)
            {
                message = StringManager.SafeFormat(Messages.IncorrectFirmwareException, firmwareEx.Version);
            }
            var exFirmware = exception as MinimumSupportedFirmwareException;
            if (exFirmware != null)
            {
                // The two formatted texts are joined directly, with nothing added between them:
                // the device type part comes first, then the minimum firmware version part.
                message = StringManager.SafeFormat(Messages.NotSupportedFirmwareForDeviceException, exFirmware.DeviceType) +
                          StringManager.SafeFormat(Messages.MinimumSupportedFirmwareException, exFirmware.MinimumFirmwareVersion);
            }
            var ltException = exception as ParametersPersistLtException;
            if (ltException != null)
            {
                message = Messages.ParametersPersistLtException;
            }
            var parException = exception as ParametersReadingException;
            if (parException != null)
            {
                message = Messages.ParametersReadingException;
            }
            var savingParamException = exception as ParametersSavingException;
            if (savingParamException != null)
            {
                // Needs a non-null InnerException, whose Message becomes the second format
                // argument after the parameter number.
                message = StringManager.SafeFormat(Messages.ParametersSavingException,
                                                   savingParamException.ParameterNumber,
                                                   savingParamException.InnerException.Message);
            }
            var passwordException = exception as PasswordLevelException;
            if (passwordException != null)
            {
                message = StringManager.SafeFormat(Messages.PasswordLevelException, passwordException.Level);
            }
            var managerException = exception as PasswordManagerException;
            if (managerException != null)
            {
                // Reuses the PasswordLevelException text, filled with this exception's own Level.
                message = StringManager.SafeFormat(Messages.PasswordLevelException, managerException.Level);
            }
            var unrecognizedExFw = exception as UnrecognizedFirmwareException;
            if (unrecognizedExFw != null)
            {
                message = StringManager.SafeFormat(Messages.UnrecognizedFirmwareException, unrecognizedExFw.FirmwareString);
            }
            var infoException = exception as AssemblyInformationException;
            if (infoException != null)
            {
                // Takes the text the exception carries instead of a resource string.
                message = infoException.MessageText;
            }
            var connectException = exception as BusinessConnectException;
            if (connectException != null)
            {
                // Uses fixed text with no detail taken from the exception.
                message = Messages.UnableToConnect;
            }
            return message;
        }

        #endregion

        #endregion
    }
}
