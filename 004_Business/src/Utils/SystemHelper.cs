using System.Runtime.InteropServices;

namespace Business.Utils
{
    /// <summary>
    /// Windows functions the program needs.
    /// </summary>
    public class SystemHelper
    {
        private const int MoveFileDelayUntilReboot = 0x4;

        /// <summary>
        /// Has Windows delete the file at the next reboot (so a program still using it can read it
        /// until then); false when Windows refuses.
        /// </summary>
        public bool DeleteAfterReboot(string path)
        {
            return MoveFileEx(path, null, MoveFileDelayUntilReboot);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);
    }
}
