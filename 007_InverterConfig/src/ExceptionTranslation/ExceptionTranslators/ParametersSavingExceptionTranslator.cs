/*
 * Builds the parameter-saving message from the failing parameter number and the inner exception's
 * message.
 */
using Business.Extensions;
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class ParametersSavingExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            var baseException = exception as Business.Exceptions.ParametersSavingException;
            // Requires a ParametersSavingException that has a non-null InnerException, because the
            // inner message is formatted into the text.
            return Resources.Messages.ParametersSavingException.SafeFormat(baseException.ParameterNumber, baseException.InnerException.Message);
        }
    }
}
