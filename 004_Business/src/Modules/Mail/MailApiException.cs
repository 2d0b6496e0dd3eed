/*
 * Exception that carries only a message, which is passed to the base Exception.
 */
using System;

namespace Business.Modules.Mail
{
    public class MailApiException : Exception
    {
        public MailApiException(String message) : base(message) {}
    }
}
