using System;
using System.Reflection;
using Business.Constants;
using Business.Enums;
using ComDLL.Device.DeviceParameters;
using log4net;

namespace Business.Managers
{
    public static class NominalValuesManager
    {
        /// <summary>
        /// Both checks must pass; the frequency check currently accepts any value.
        /// </summary>
        public static bool NominalValuesOk(double nominalVoltage, double nominalFrequency)
        {
            if (!NominalVoltageOk(nominalVoltage))
            {
                return false;
            }
            if (!NominalFrequencyOk(nominalFrequency))
            {
                return false;
            }
            return true;
        }

        public static double GetNominalVoltage(Connection connection)
        {
            ParameterValue nominalVoltageParam = ParameterManager.GetParameterValue(connection, 601);
            double nominalVoltageValue = ParameterManager.ReadInverterParameter(nominalVoltageParam);
            // Parameter 601 is read as phase-to-neutral and multiplied by sqrt 3, rounded to 2
            // places; 230 becomes 398.37.
            return VoltageManager.ConvertPhaseToNeutralToPhaseToPhase(nominalVoltageValue, 2);
        }

        public static double GetNominalFrequency(Connection connection)
        {
            ParameterValue nominalFrequencyParam = ParameterManager.GetParameterValue(connection, 602);
            // Assumes parameter 602 is a SimpleParameterValue holding a Single, otherwise the
            // casts throw.
            var value = (Single)((SimpleParameterValue)nominalFrequencyParam).Value;

            return Math.Round((value * nominalFrequencyParam.Parameter.DecimalFactor),
                              Math.Abs(nominalFrequencyParam.Parameter.DecimalFactorLevel));
        }

        /// <summary>
        /// Throws BusinessException unless ReadMaxPeakVoltagesFromInverter has already run. A peak
        /// of 325 gives 325 / sqrt 2 * sqrt 3, about 398.0.
        /// </summary>
        public static double GetMaxAllowedVoltagePhaseToPhaseEffective()
        {
            double result = VoltageManager.MaxPhaseToNeutralVoltagePeak;
            result = VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(result, 1);
            return result;
        }

        /// <summary>
        /// The highest phase-to-phase effective voltage the device allows (see VoltageManager.GetMaxPeakVoltage).
        /// </summary>
        public static double GetMaxAllowedVoltagePhaseToPhaseEffective(string deviceType, bool canReadMaxVoltage)
        {
            double result = VoltageManager.GetMaxPeakVoltage(deviceType, VoltageType.PhaseToNeutral, canReadMaxVoltage);
            return VoltageManager.ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(result, 1);
        }

        private static Boolean NominalVoltageOk(double nominalVoltage)
        {
            double maxAllowedVoltage = GetMaxAllowedVoltagePhaseToPhaseEffective();
            // A nominal voltage exactly equal to the maximum still counts as valid.
            if (maxAllowedVoltage < nominalVoltage)
            {
                return false;
            }
            return true;
        }

        private static Boolean NominalFrequencyOk(double nominalFrequency)
        {
            return true;
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
