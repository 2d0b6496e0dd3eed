namespace InverterConfig.Helpers
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using log4net;
    using Business.Extensions;

    /// <summary>
    /// Enables new window methods
    /// </summary>
    internal static class WindowExtensions
    {

        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion //Fields

        /// <summary>
        /// Sets the Window style
        /// </summary>
        /// <param name="hwnd">Window handler</param>
        /// <param name="index">Index</param>
        /// <param name="value">new index value</param>
        /// <returns>The previous value, or 0 on failure</returns>
        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(
            IntPtr hwnd,
            int index,
            int value);

        /// <summary>
        /// Reads a window attribute; with index -16 (GWL_STYLE) it returns the style bits modified
        /// below.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hwnd, int index);

        /// <summary>
        /// Disables the maximize button in a given window.
        /// </summary>
        /// <param name="window">The window to disable button.</param>
        internal static void DisableMaximizeButton(
            this Window window)
        {
            // The handle is zero until the window's native window exists, so call this after
            // SourceInitialized.
            var hwnd = new WindowInteropHelper(window).Handle;
            // The current style is read first so that only the box bits are cleared and all other
            // style bits are kept.
            var value = GetWindowLong(hwnd, -16);

            // Remove only "Maximize box" style
            int val = SetWindowLong(hwnd,
                -16, // GWL_STYLE 
                (int)(value & ~0x00010000L)); // WS_MAXIMIZEBOX               
            // SetWindowLong returns the previous style, so 0 is taken as failure.
            if (val == 0)
            {
                Log.Error("Error while disabling minimize/restore for {0}".SafeFormat(window.Title));
            }
        }

        /// <summary>
        /// Hides the minimize and maximize buttons in a given window.
        /// </summary>
        /// <param name="window">The window to disable button.</param>
        internal static void HideMinimizeAndMaximizeButtons(
            this Window window)
        {
            // Needs an existing native handle, as with DisableMaximizeButton.
            var hwnd = new WindowInteropHelper(window).Handle;
            var value = GetWindowLong(hwnd, -16);

            // Remove "Minimize box" and "Maximize box" styles
            int val = SetWindowLong(hwnd,
                -16, // GWL_STYLE 
                (int)(value & ~0x00020000L & ~0x00010000L)); // WS_MINIMIZEBOX - WS_MAXIMIZEBOX               
            // A returned previous style of 0 is logged as failure; the window keeps working either
            // way.
            if (val == 0)
            {
                Log.Error("Error while disabling minimize/restore for {0}".SafeFormat(window.Title));
            }
        }
    }
}
