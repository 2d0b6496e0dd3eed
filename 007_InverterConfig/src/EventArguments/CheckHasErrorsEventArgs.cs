/*
 * Event data carrying a settable HasErrors flag that handlers can write back.
 */
namespace InverterConfig.EventArguments
{
    using System;

    public class CheckHasErrorsEventArgs : EventArgs
    {
        public bool HasErrors { get; set; }
    }
}
