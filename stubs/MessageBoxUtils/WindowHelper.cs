// Stand-in for the outside library MessageBoxUtils.
using System.Windows;

namespace MessageBoxUtils
{
    /// <summary>
    /// Changes to the frame of a shown window (its handle must exist, e.g. from OnSourceInitialized on).
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Removes the icon from the window's title bar.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            NativeMethods.AddExtendedStyle(window, NativeMethods.WsExDlgModalFrame, true);
        }

        /// <summary>
        /// Right-aligns the window's title.
        /// </summary>
        public static void SetRightAligned(Window window)
        {
            NativeMethods.AddExtendedStyle(window, NativeMethods.WsExRight, false);
        }
    }
}
