/*
 * Ushort adapter limited to 0–100. Its display precision follows the parameter's decimal factor
 * level.
 */
using System;

namespace Business.ParameterAdapters
{
    public class PowerReductionGradientParameterAdapter : UshortParameterAdapter
    {
        public PowerReductionGradientParameterAdapter(ushort parameterNumber, ushort index)
            : base(parameterNumber, index) { }

        /// <summary>
        /// Convenience constructor for index 0.
        /// </summary>
        public PowerReductionGradientParameterAdapter(ushort parameterNumber)
            : base(parameterNumber, 0) { }

        public override void SetLimits()
        {
            MinLimit = 0;
            MaxLimit = 100;
        }

        public override string FormatString
        {
            get
            {
                // Falls back to the base format while no parameter is bound. Otherwise, a level of
                // -2 gives "N2".
                if (Parameter == null) { return base.FormatString; }

                return string.Format("N{0}", Math.Abs(Parameter.Parameter.DecimalFactorLevel));
            }
        }
    }
}
