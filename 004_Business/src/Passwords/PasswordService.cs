using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using Business.Entities;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Uss;
using log4net;

namespace Business.Passwords
{
    /// <summary>
    /// Holds the passwords the user entered and sends them to the device, which unlocks the password
    /// levels they belong to.
    /// </summary>
    public class PasswordService
    {
        private const string GetPasswordLevel = "DORBETEC.GetPasswordLevel";

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets or sets the connection the passwords are sent on.
        /// </summary>
        public Connection Connection { get; set; }

        /// <summary>
        /// Gets or sets the passwords (numbers), one per slot; empty slots are not sent.
        /// </summary>
        public SecureString[] SecurePassword { get; set; }

        /// <summary>
        /// Gets the password level unlocked when the passwords were last sent.
        /// </summary>
        public PasswordLevel PasswordLevel { get; private set; }

        /// <summary>
        /// Raised when sending the passwords changed the unlocked level.
        /// </summary>
        public event EventHandler<PasswordLevelChangedEventArgs> PasswordLevelChanged;

        /// <summary>
        /// Reads the highest password level unlocked on the device now.
        /// </summary>
        public PasswordLevel GetActivePasswordLevel()
        {
            return (PasswordLevel)Enum.Parse(typeof(PasswordLevel), Connection.Inverter.ProtocolManager.RtpProtocol.CallSpecialFunction<string>(GetPasswordLevel));
        }

        /// <summary>
        /// Sends the passwords; one the device does not know is logged and skipped. A password that
        /// raises the unlocked level is kept in PasswordRepository under that level.
        /// </summary>
        public void SendPasswordToDevice()
        {
            var previous = PasswordLevel;
            var level = GetActivePasswordLevel();
            foreach (var securePassword in (SecurePassword ?? new SecureString[0]).Where(p => p != null && p.Length > 0))
            {
                try
                {
                    var password = uint.Parse(new NetworkCredential(string.Empty, securePassword).Password, CultureInfo.InvariantCulture);
                    Connection.Inverter.SetPassword(password);
                    var unlocked = GetActivePasswordLevel();
                    if (unlocked > level)
                    {
                        PasswordRepository.Instance.Passwords[unlocked] = password;
                        level = unlocked;
                    }
                }
                catch (Exception exception) when (exception is UssException || exception is FormatException || exception is OverflowException)
                {
                    Log.Warn("Password not accepted by the device", exception);
                }
            }

            PasswordLevel = level;
            if (level != previous)
            {
                PasswordLevelChanged?.Invoke(this, new PasswordLevelChangedEventArgs(level));
            }
        }
    }
}
