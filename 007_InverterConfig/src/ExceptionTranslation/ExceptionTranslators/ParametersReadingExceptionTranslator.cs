/*
 * Returns the fixed parameters-reading message, ignoring the exception's details.
 */
using Business.Extensions;
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class ParametersReadingExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            return Resources.Messages.ParametersReadingException;
        }
    }
}
