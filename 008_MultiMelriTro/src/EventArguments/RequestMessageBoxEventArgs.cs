using System;
using System.Windows;

namespace MultiMelriTro.EventArguments
{
    /// <summary>
    /// Describes a message box to be shown by the view. Result stays None until the box is answered.
    /// </summary>
    public class RequestMessageBoxEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance with the text, caption, buttons and icon of the box.
        /// </summary>
        public RequestMessageBoxEventArgs(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            Message = message;
            Caption = caption;
            Buttons = buttons;
            Icon = icon;
            Result = MessageBoxResult.None;
        }

        /// <summary>Gets or sets the text.</summary>
        public string Message { get; set; }

        /// <summary>Gets or sets the caption.</summary>
        public string Caption { get; set; }

        /// <summary>Gets or sets the buttons.</summary>
        public MessageBoxButton Buttons { get; set; }

        /// <summary>Gets or sets the icon.</summary>
        public MessageBoxImage Icon { get; set; }

        /// <summary>Gets or sets the answer.</summary>
        public MessageBoxResult Result { get; set; }
    }
}
