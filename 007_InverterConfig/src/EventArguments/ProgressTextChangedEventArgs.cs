/*
 * Event data carrying a progress text string, set only by the constructor and read-only to
 * handlers.
 */
namespace InverterConfig.EventArguments
{
    using System;
    using System.Windows;

    public class ProgressTextChangedEventArgs : EventArgs
    {
        public ProgressTextChangedEventArgs(string text)
        {
            this.Text = text;
        }
        public string Text { get; private set; }
    }
}
