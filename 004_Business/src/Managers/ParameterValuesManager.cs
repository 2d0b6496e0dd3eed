/*
 * Converts raw device parameter values into display doubles. Each method multiplies by the
 * parameter's DecimalFactor, divides by GlobalConfig.Sqrt2 for the voltage values, and rounds to
 * |DecimalFactorLevel| decimals. For example, raw 500 with factor 0.1 and level -1 gives 50.0 from
 * ComputeMaxValueFrequency.
 */
using System;
using ComDLL.Device;
using ComDLL.Device.DeviceParameters;
using Business.Managers;
using Business.Constants;
using log4net;

namespace Business.Managers
{
    using Business.Constants;
    using ComDLL.Device.DeviceParameters;

    /// <summary>
    ///  Methods for computing the  parameter values
    /// </summary>
    public static class ParameterValuesManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The parameter must be a SimpleParameterValue, or the cast throws InvalidCastException.
        /// MidpointRounding.ToEven rounds an exact tie to the even digit, for example 2.25 to one
        /// decimal gives 2.2.
        /// </summary>
        public static double ComputeMaxValueVoltage(ParameterValue parameter)
        {
            return Math.Round(((ushort)((SimpleParameterValue)parameter).Value * parameter.Parameter.DecimalFactor) / GlobalConfig.Sqrt2, 
                Math.Abs(parameter.Parameter.DecimalFactorLevel), MidpointRounding.ToEven);
        }

        public static double ComputeMaxValueFrequency (ParameterValue parameter)
        {
            return Math.Round((ushort)((SimpleParameterValue)parameter).Value * parameter.Parameter.DecimalFactor, 
                Math.Abs(parameter.Parameter.DecimalFactorLevel), MidpointRounding.ToEven);
        }

        public static double ComputeMinValueFrequency(ParameterValue parameter)
        {
            // Math.Round without a mode also uses ToEven, so this rounds the same way as the
            // maximum frequency.
            return Math.Round((ushort)((SimpleParameterValue)parameter).Value * parameter.Parameter.DecimalFactor,
                Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static double ComputeMaxVoltageAllowed(double maxVoltage, ParameterValue parameter)
        {
            return Math.Round(maxVoltage / GlobalConfig.Sqrt2, Math.Abs(parameter.Parameter.DecimalFactorLevel), 
                MidpointRounding.ToEven);
        }

        public static double ComputeMaxDisconnectionTimeUpperLimit(ParameterValue parameter)
        {
            // The largest raw 32-bit value scaled to display units. For example, factor 0.001 with
            // level -3 gives 4294967295 × 0.001 = 4294967.295.
            return UInt32.MaxValue * Math.Round(parameter.Parameter.DecimalFactor, Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static double ComputeMaxFrequencyAllowed(ParameterValue parameter)
        {
            // The largest raw 16-bit value scaled to display units. For example, factor 0.01 with
            // level -2 gives 65535 × 0.01 = 655.35.
            return UInt16.MaxValue * Math.Round(parameter.Parameter.DecimalFactor,
Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static double ComputeParameterSqrtValue(ParameterValue value)
        {
            // Unlike the methods above, the raw value is cast to float rather than ushort before
            // scaling.
            return Math.Round(((float)((SimpleParameterValue)value).Value * value.Parameter.DecimalFactor)/ GlobalConfig.Sqrt2,
                Math.Abs(value.Parameter.DecimalFactorLevel));
        }
    }
}
