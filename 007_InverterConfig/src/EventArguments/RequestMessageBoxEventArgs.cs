/*
 * A mutable event payload describing a message box to show: message, caption, buttons, icon and a
 * result slot. The shorter constructors fill in defaults.
 */
using System;
using System.Windows;

namespace InverterConfig.EventArguments
{
    public class RequestMessageBoxEventArgs : EventArgs 
    {
        public RequestMessageBoxEventArgs(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult result)
        {
            Message = message;
            Caption = caption;
            Buttons = buttons;
            Icon = icon;
            Result = result;
        }

        /// <summary>
        /// Leaves Result as MessageBoxResult.None, for requests that have no answer yet.
        /// </summary>
        public RequestMessageBoxEventArgs(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon)
            : this(message, caption, buttons, icon, MessageBoxResult.None)
        {
        }

        /// <summary>
        /// Defaults to empty message and caption with an OK button and an Asterisk icon.
        /// </summary>
        public RequestMessageBoxEventArgs()
            : this(string.Empty, string.Empty, MessageBoxButton.OK, MessageBoxImage.Asterisk)
        {
        }


        public string Message { get; set; }
        public string Caption { get; set; }
        public MessageBoxButton Buttons { get; set; }
        public MessageBoxImage Icon { get; set; }
        public MessageBoxResult Result { get; set; }
    }
}
