/*
 * Event data carrying a double progress value, set only through the constructor.
 */
namespace InverterConfig.EventArguments
{
    using System;

    public class ProgressValueChangedEventArgs : EventArgs
    {
        public ProgressValueChangedEventArgs(double value)
        {
            this.Value = value;
        }
        public double Value { get; private set; }
    }
}
