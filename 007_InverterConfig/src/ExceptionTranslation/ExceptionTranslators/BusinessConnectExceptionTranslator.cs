/*
 * Returns the fixed unable-to-connect message, whatever the exception contains.
 */
using Business.Extensions;
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    class BusinessConnectExceptionTranslator : IExceptionTranslator
    {
        public string Translate(Exception exception)
        {
            return Resources.Messages.UnableToConnect; 
        }
    }
}
