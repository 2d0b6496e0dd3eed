// Stand-in for the outside library WPFCustomMessageBox.
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace WPFCustomMessageBox
{
    /// <summary>
    /// Message boxes with button texts of one's own: a plain window built in code with the icon, the message and
    /// the two buttons.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Shows a message with an OK and a Cancel button bearing the given texts and waits for the answer.
        /// </summary>
        /// <param name="messageBoxText">The message.</param>
        /// <param name="caption">The title.</param>
        /// <param name="okButtonText">The text of the OK button.</param>
        /// <param name="cancelButtonText">The text of the Cancel button.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>OK when the OK button was pressed; Cancel when the Cancel button was pressed or the window was
        /// closed.</returns>
        public static MessageBoxResult ShowOKCancel(string messageBoxText, string caption, string okButtonText,
            string cancelButtonText, MessageBoxImage icon)
        {
            Window window = new Window
            {
                Title = caption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            Button okButton = new Button
            {
                Content = okButtonText,
                IsDefault = true,
                MinWidth = 75,
                Margin = new Thickness(4)
            };
            Button cancelButton = new Button
            {
                Content = cancelButtonText,
                IsCancel = true,
                MinWidth = 75,
                Margin = new Thickness(4)
            };
            okButton.Click += (sender, e) => window.DialogResult = true;

            StackPanel message = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(8) };
            Icon systemIcon = SystemIconOf(icon);
            if (systemIcon != null)
            {
                message.Children.Add(new System.Windows.Controls.Image
                {
                    Source = Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions()),
                    Width = 32,
                    Height = 32,
                    Margin = new Thickness(0, 0, 8, 0),
                    VerticalAlignment = VerticalAlignment.Top
                });
            }

            message.Children.Add(new TextBlock
            {
                Text = messageBoxText,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 400
            });

            StackPanel buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(4)
            };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            StackPanel content = new StackPanel();
            content.Children.Add(message);
            content.Children.Add(buttons);
            window.Content = content;

            return window.ShowDialog() == true ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        private static Icon SystemIconOf(MessageBoxImage icon)
        {
            switch (icon)
            {
                case MessageBoxImage.Error:
                    return SystemIcons.Error;
                case MessageBoxImage.Question:
                    return SystemIcons.Question;
                case MessageBoxImage.Warning:
                    return SystemIcons.Warning;
                case MessageBoxImage.Information:
                    return SystemIcons.Information;
                default:
                    return null;
            }
        }
    }
}
