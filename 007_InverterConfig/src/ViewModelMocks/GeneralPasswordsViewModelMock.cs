/*
 * Supplies a parameterless password view model that asks for the normal user and test lab levels.
 * The static constructor runs once, before the first instance, so the level list exists and
 * PasswordManager is initialized before the base constructor receives them.
 */
using System.Collections.ObjectModel;
using Business.Managers;
using ComDLL.Device.DeviceParameters;
using InverterConfig.ViewModels;

namespace InverterConfig.ViewModelMocks
{
    public class GeneralPasswordsViewModelMock : GeneralPasswordsViewModel
    {
        private static Collection<PasswordLevel> requiredLevels;

        static GeneralPasswordsViewModelMock()
        {
            requiredLevels = new Collection<PasswordLevel> {PasswordLevel.NORMAL_USER, PasswordLevel.TEST_LAB};
            PasswordManager.InitPasswords();
        }

        public GeneralPasswordsViewModelMock()
            : base(requiredLevels, null)
        {
        }

    }
}
