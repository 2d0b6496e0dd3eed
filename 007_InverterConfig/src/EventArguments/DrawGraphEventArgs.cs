/*
 * An immutable event payload for drawing a reactive characteristic graph. It carries four
 * voltage-named points, a Qmax, the nominal voltage, the characteristic type and a busy flag.
 */
using Business.Enums;
using System;

namespace InverterConfig.EventArguments
{
    public class DrawGraphEventArgs : EventArgs
    {
        /// <summary>
        /// All arguments are positional doubles of the same type, so the order matters: v2s, v1s,
        /// v1i, v2i, qmax, then nominalVoltage.
        /// </summary>
        public DrawGraphEventArgs(double v2s, double v1s, double v1i, double v2i, double qmax, double nominalVoltage, ReactiveCharacteristic type, bool isBusy)
        {
            V2s = v2s;
            V1s = v1s;
            V1i = v1i;
            V2i = v2i;
            Qmax = qmax;
            Type = type;
            NominalVoltage = nominalVoltage;
            IsBusy = isBusy;
        }

        /// <summary>
        /// The private setters make every value fixed once the constructor has run.
        /// </summary>
        public double V2s { get; private set; }
        public double V1s { get; private set; }
        public double V1i { get; private set; }
        public double V2i { get; private set; }
        public double Qmax { get; private set; }
        public double NominalVoltage { get; private set; }

        public ReactiveCharacteristic Type { get; private set; }
        public bool IsBusy { get; private set; }
    }
}
