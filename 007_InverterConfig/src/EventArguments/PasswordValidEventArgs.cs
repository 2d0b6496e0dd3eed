/*
 * Event data carrying an IsValid flag, set only by the constructor and read-only afterwards.
 */
namespace InverterConfig.EventArguments
{
    using System;

    public class PasswordValidEventArgs : EventArgs
    {
        public PasswordValidEventArgs(bool isValid)
        {
            this.IsValid = isValid;
        }
        public bool IsValid { get; private set; }
    }
}
