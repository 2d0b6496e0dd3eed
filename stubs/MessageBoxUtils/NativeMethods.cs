// Stand-in for the outside library MessageBoxUtils.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MessageBoxUtils
{
    /// <summary>
    /// The Win32 calls that change a window's frame and system menu.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int GwlExStyle = -20;
        internal const int WsExDlgModalFrame = 0x0001;
        internal const int WsExRight = 0x1000;
        internal const uint ScSize = 0xF000, ScMinimize = 0xF020, ScMaximize = 0xF030, ScClose = 0xF060, ScRestore = 0xF120;
        internal const uint MfByCommand = 0x0000, MfEnabled = 0x0000, MfGrayed = 0x0001;
        private const uint SwpNoSize = 0x0001, SwpNoMove = 0x0002, SwpNoZOrder = 0x0004, SwpFrameChanged = 0x0020;
        private const int WmSetIcon = 0x0080;

        internal static IntPtr Handle(Window window)
        {
            return new WindowInteropHelper(window).Handle;
        }

        /// <summary>
        /// Adds extended style bits to a window, drops its icons if asked, and redraws its frame.
        /// </summary>
        internal static void AddExtendedStyle(Window window, int style, bool clearIcons)
        {
            IntPtr hwnd = Handle(window);
            SetWindowLong(hwnd, GwlExStyle, GetWindowLong(hwnd, GwlExStyle) | style);
            if (clearIcons)
            {
                SendMessage(hwnd, WmSetIcon, IntPtr.Zero, IntPtr.Zero);
                SendMessage(hwnd, WmSetIcon, new IntPtr(1), IntPtr.Zero);
            }
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoZOrder | SwpFrameChanged);
        }

        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll")]
        internal static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
