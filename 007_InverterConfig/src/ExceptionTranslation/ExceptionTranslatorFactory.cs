/*
 * Chooses a message translator for an exception based on its runtime type name. A new instance is
 * returned per call, and null is returned when the type is not known.
 */
using InverterConfig.ExceptionTranslation.ExceptionTranslators;
using System;

namespace InverterConfig.ExceptionTranslation
{
    class ExceptionTranslatorFactory
    {
        internal IExceptionTranslator GetExceptionTranslator(Exception exception)
        {
            // The match uses only the short type name from GetType().Name, with no namespace or
            // inheritance check. A subclass with a different name therefore gets null, while an
            // unrelated type that shares one of these names gets that translator.
            switch (exception.GetType().Name)
            {
                case "BusinessConnectException":
                    return new BusinessConnectExceptionTranslator();
                case "ParametersPersistLtException":
                    return new ParametersPersistLtExceptionTranslator();
                case "ParametersReadingException":
                    return new ParametersReadingExceptionTranslator();
                case "ParametersSavingException":
                    return new ParametersSavingExceptionTranslator();
                case "UnrecognizedFirmwareException":
                    return new UnrecognizedFirmwareExceptionTranslator();
                case "CompatibilityException":
                    return new CompatibilityExceptionTranslator();
                default:
                    return null;
            }
        }
    }
}
