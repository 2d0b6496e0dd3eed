// Stand-in for the outside library Services.Mail.
using Microsoft.Win32;

namespace Services.Mail
{
    /// <summary>
    /// Hands a prepared mail to the user's mail client.
    /// </summary>
    public class MailService
    {
        /// <summary>
        /// The mail being prepared.
        /// </summary>
        public MapiMail MailApi { get; } = new MapiMail();

        /// <summary>
        /// True when a default mail client is registered for Simple MAPI.
        /// </summary>
        public bool HasDefaultMailClient()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail"))
            {
                return key != null && !string.IsNullOrEmpty(key.GetValue(null) as string);
            }
        }
    }
}
