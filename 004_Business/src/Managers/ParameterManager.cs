using System;
using System.Reflection;
using Business.Constants;
using ComDLL.Device.DeviceParameters;
using log4net;

namespace Business.Managers
{
    /// <summary>
    /// Reads parameter values from the connected device and writes them back. Values are shown as
    /// the raw device value times the parameter's decimal factor.
    /// </summary>
    public static class ParameterManager
    {
        private const ushort RatedPowerParameterNumber = 1020;

        private const int WriteTimeout = 12000;

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Reads index 0 of the parameter from the device.
        /// </summary>
        public static ParameterValue GetParameterValue(Connection connection, ushort parameterNumber)
        {
            return GetParameterValue(connection, parameterNumber, 0);
        }

        /// <summary>
        /// Reads one element of the parameter from the device.
        /// </summary>
        public static ParameterValue GetParameterValue(Connection connection, ushort parameterNumber, ushort index)
        {
            return connection.Inverter.ReadParameterValue(parameterNumber, index);
        }

        /// <summary>
        /// The value read last, times the decimal factor, rounded to the factor's decimals.
        /// </summary>
        public static double ReadInverterParameter(ParameterValue parameter)
        {
            return ReadInverterParameter(parameter, true);
        }

        /// <summary>
        /// The value read last, times the decimal factor; rounded to the factor's decimals if asked.
        /// </summary>
        public static double ReadInverterParameter(ParameterValue parameter, bool round)
        {
            return ReadInverterParameter(parameter, parameter.Parameter.DecimalFactor, round);
        }

        /// <summary>
        /// The value read last, times the given decimal factor; rounded to the parameter's decimals if asked.
        /// </summary>
        public static double ReadInverterParameter(ParameterValue parameter, double decimalFactor, bool round)
        {
            double value = Convert.ToDouble(((SimpleParameterValue)parameter).Value) * decimalFactor;
            return round ? Math.Round(value, Math.Abs(parameter.Parameter.DecimalFactorLevel)) : value;
        }

        /// <summary>
        /// Reads index 0 of the parameter from the device, times its decimal factor.
        /// </summary>
        public static double ReadInverterParameter(Connection connection, ushort parameterNumber)
        {
            return ReadInverterParameter(GetParameterValue(connection, parameterNumber));
        }

        /// <summary>
        /// Reads one element of the parameter from the device, times its decimal factor.
        /// </summary>
        public static double ReadInverterParameter(Connection connection, ushort parameterNumber, ushort index)
        {
            return ReadInverterParameter(GetParameterValue(connection, parameterNumber, index));
        }

        /// <summary>
        /// The device's rated power in kVA (parameter 1020 holds it in VA).
        /// </summary>
        public static double ReadRatedPower(Connection connection)
        {
            return ReadInverterParameter(connection, RatedPowerParameterNumber) / 1000;
        }

        /// <summary>
        /// Writes the shown value (divided by the decimal factor) to the device.
        /// </summary>
        public static void WriteParameterValue(Connection connection, ParameterValue parameter, double value)
        {
            WriteSimpleParameter(connection, parameter, value);
        }

        /// <summary>
        /// Writes the shown value (divided by the decimal factor) to the device; the parameter then
        /// holds the value the device stored.
        /// </summary>
        public static void WriteSimpleParameter(Connection connection, ParameterValue parameter, double value)
        {
            Log.DebugFormat("Writing {0} to parameter {1}[{2}]", value, parameter.ParameterNumber, parameter.Index);
            ((SimpleParameterValue)parameter).Value = value / parameter.Parameter.DecimalFactor;
            connection.Inverter.WriteParameterValue(parameter, WriteTimeout);
        }

        /// <summary>
        /// Writes an angular offset (or another shown value) to the device.
        /// </summary>
        public static void WriteAngularOffsetToParameter(Connection connection, ParameterValue parameter, double value)
        {
            WriteSimpleParameter(connection, parameter, value);
        }

        /// <summary>
        /// Writes an effective voltage to a parameter that holds the peak voltage.
        /// </summary>
        public static void WriteVoltageToParameter(Connection connection, ParameterValue parameter, double effectiveVoltage)
        {
            WriteSimpleParameter(connection, parameter, effectiveVoltage * GlobalConfig.Sqrt2);
        }
    }
}
