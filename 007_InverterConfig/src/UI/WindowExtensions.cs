namespace InverterConfig.UI
{
    using System;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Extension method for <see cref="Window"/> class.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Check whether a window is already closed.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <returns><c>True</c> if closed, <c>false</c> otherwise.</returns>
        public static bool IsWindowAlreadyClosed(this Window window)
        {
            // With no current application, this returns false, so a window is never reported
            // closed outside a running application.
            return Application.Current != null && !Application.Current.Windows.OfType<Window>().Contains(window);
        }
    }
}
