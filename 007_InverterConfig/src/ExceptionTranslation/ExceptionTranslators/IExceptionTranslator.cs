/*
 * Contract that turns an exception into a string through Translate.
 */
using System;

namespace InverterConfig.ExceptionTranslation.ExceptionTranslators
{
    interface IExceptionTranslator
    {
        string Translate(Exception exception);
    }
}
