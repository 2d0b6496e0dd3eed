/*
 * Event data carrying a WPF Visibility value for progress display, set only through the
 * constructor and read-only afterwards.
 */
namespace InverterConfig.EventArguments
{
    using System;
    using System.Windows;

    public class ProgressVisibilityChangedEventArgs : EventArgs
    {
        public ProgressVisibilityChangedEventArgs(Visibility visibility)
        {
            this.Visibility = visibility;
        }
        public Visibility Visibility { get; private set; }
    }
}
