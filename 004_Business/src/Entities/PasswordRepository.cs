using System.Collections.Generic;
using ComDLL.Device.DeviceParameters;

namespace Business.Entities
{
    /// <summary>
    /// This class stores user passwords for MICET and INEP during the application lifetime. 
    /// Such passwords are read only once (entering the tab with settings parameters, or reading such parameters to an *.apa file). 
    /// The next time we read such parameters we use the stored password values.
    /// 
    /// Этот класс хранит пароли пользователя MICET и INEP во время жизни приложения. Такие пароли 
    /// считываются только один раз (ввод вкладки с параметрами настроек или чтение таких 
    /// параметров в файле * .apa) .В следующий раз, когда мы читаем такие параметры, мы используем
    /// хранимые значения пароля.
    ///</summary>
    public sealed class PasswordRepository
    {
        /// <summary>
        /// Static and eagerly created, so the stored passwords are shared by every caller for the
        /// life of the process.
        /// </summary>
        private static readonly PasswordRepository instance = new PasswordRepository();
        /// <summary>
        /// Returned directly, not copied: callers add and read entries in place, and nothing here
        /// guards concurrent access.
        /// </summary>
        private static readonly Dictionary<PasswordLevel, uint> passwords = new Dictionary<PasswordLevel, uint>();

        private PasswordRepository()
        {
        }

        public static PasswordRepository Instance
        {
            get { return instance; }
        }

        public Dictionary<PasswordLevel, uint> Passwords
        {
            get { return passwords; }
        }
    }
}
