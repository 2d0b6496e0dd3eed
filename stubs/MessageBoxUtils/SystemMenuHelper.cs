// Stand-in for the outside library MessageBoxUtils.
using System;
using System.Windows;

namespace MessageBoxUtils
{
    /// <summary>
    /// Changes to the system menu of a shown window (its handle must exist, e.g. from OnSourceInitialized on).
    /// </summary>
    public class SystemMenuHelper
    {
        private readonly Window window;
        private bool disableCloseButton;
        private bool removeResizeMenu;

        /// <summary>
        /// Creates the helper for a window.
        /// </summary>
        public SystemMenuHelper(Window window)
        {
            this.window = window;
        }

        private IntPtr Menu
        {
            get { return NativeMethods.GetSystemMenu(NativeMethods.Handle(window), false); }
        }

        /// <summary>
        /// Gets or sets whether the close button (and Close in the system menu) is greyed out.
        /// </summary>
        public bool DisableCloseButton
        {
            get { return disableCloseButton; }
            set
            {
                disableCloseButton = value;
                NativeMethods.EnableMenuItem(Menu, NativeMethods.ScClose,
                    NativeMethods.MfByCommand | (value ? NativeMethods.MfGrayed : NativeMethods.MfEnabled));
            }
        }

        /// <summary>
        /// Gets or sets whether Size, Minimize, Maximize and Restore are removed from the system menu (setting false
        /// does not bring them back).
        /// </summary>
        public bool RemoveResizeMenu
        {
            get { return removeResizeMenu; }
            set
            {
                removeResizeMenu = value;
                if (value)
                {
                    IntPtr menu = Menu;
                    foreach (uint item in new[] { NativeMethods.ScSize, NativeMethods.ScMinimize, NativeMethods.ScMaximize, NativeMethods.ScRestore })
                    {
                        NativeMethods.RemoveMenu(menu, item, NativeMethods.MfByCommand);
                    }
                }
            }
        }
    }
}
