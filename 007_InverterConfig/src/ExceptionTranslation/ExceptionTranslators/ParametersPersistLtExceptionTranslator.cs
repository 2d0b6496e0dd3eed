/*
 * Returns the fixed parameters-persist message, ignoring the exception's details.
 */
using Business.Extensions;
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class ParametersPersistLtExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            return Resources.Messages.ParametersPersistLtException;
        }
    }
}
