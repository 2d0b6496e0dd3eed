/*
 * Event payload reporting whether errors are present; the parameterless constructor starts
 * HasErrors as false.
 */
using System;

namespace InverterConfig.EventArguments
{
    public class HasErrorsChangedEventArgs : EventArgs 
    {
        public HasErrorsChangedEventArgs(bool hasErrors)
        {
            HasErrors = hasErrors;
        }
        public HasErrorsChangedEventArgs()
        {
            HasErrors = false;
        }

        public bool HasErrors { get; set; }
    }
}
