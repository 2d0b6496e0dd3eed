// Stand-in for the outside library Services.Mail.
using System;

namespace Services.Mail
{
    /// <summary>
    /// The mail client refused the mail; the message names the Simple MAPI error code.
    /// </summary>
    public class MailApiException : Exception
    {
        public MailApiException(string message) : base(message)
        {
        }
    }
}
