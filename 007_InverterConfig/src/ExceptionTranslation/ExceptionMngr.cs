/*
 * Turns an exception into a user-facing message, using a translator chosen by the factory or, if
 * none fits, the exception's own Message.
 */
namespace InverterConfig.ExceptionTranslation
{
    using System;

    public class ExceptionMngr
    {
        ExceptionTranslatorFactory translatorFactory;

        public ExceptionMngr()
        {
            this.translatorFactory = new ExceptionTranslatorFactory();
        }

        public string Translate(Exception exception)
        {
            var translator = this.translatorFactory.GetExceptionTranslator(exception);
            // An unrecognised exception type gives a null translator and falls back to the raw
            // Message.
            if (translator == null)
                return exception.Message;

            return translator.Translate(exception);
        }
    }
}
