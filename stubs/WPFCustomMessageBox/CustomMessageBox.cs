// Stand-in for the outside library WPFCustomMessageBox.
using System.Windows;

namespace WPFCustomMessageBox
{
    /// <summary>
    /// Message boxes with button texts of one's own; this stand-in shows the plain WPF message box, whose buttons
    /// keep their usual texts.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Shows a message with OK and Cancel buttons and waits for the answer.
        /// </summary>
        /// <param name="messageBoxText">The message.</param>
        /// <param name="caption">The title.</param>
        /// <param name="okButtonText">The text meant for the OK button.</param>
        /// <param name="cancelButtonText">The text meant for the Cancel button.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>OK or Cancel.</returns>
        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText,
            string cancelButtonText, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, MessageBoxButton.OKCancel, icon);
        }
    }
}
