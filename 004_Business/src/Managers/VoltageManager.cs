using System;
using System.Reflection;
using Business.Constants;
using Business.Entities;
using Business.Enums;
using Business.Exceptions;
using ComDLL.Device.DeviceParameters;
using log4net;

namespace Business.Managers
{
    public static class VoltageManager
    {
        private static double maxPhaseToNeutralVoltagePeak;
        private static Boolean maxPeakVoltagesInitialized = false;

        /// <summary>
        /// Throws until ReadMaxPeakVoltagesFromInverter has stored a value read from the device.
        /// </summary>
        public static Double MaxPhaseToNeutralVoltagePeak
        {
            get
            {
                if (!maxPeakVoltagesInitialized)
                {
                    throw new BusinessException("Max. peak voltages not initialized!");
                }

                return maxPhaseToNeutralVoltagePeak;
            }

            private set { maxPhaseToNeutralVoltagePeak = value; }
        }

        //Value is phase to neutral

        public static double ConvertPeakToEffective(double value, int decimalPlaces)
        {
            // Decimal counts are passed through Math.Abs so negative factor levels work; a peak of
            // 325 at 1 place becomes 229.8.
            return Math.Round(value/GlobalConfig.Sqrt2, Math.Abs(decimalPlaces));
        }

        //Value is phase to neutral

        public static double ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(double phaseNeutralPeakValue, int decimals)
        {
            return Math.Round((phaseNeutralPeakValue/GlobalConfig.Sqrt2)*GlobalConfig.Sqrt3, Math.Abs(decimals));
        }

        //Value is phase to neutral

        public static double ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(double phaseNeutralPeakValue, ParameterValue parameter)
        {
            return ConvertPhaseToNeutralPeakToPhaseToPhaseEffective(phaseNeutralPeakValue, parameter.Parameter.DecimalFactorLevel);
        }

        /// <summary>
        /// The highest phase-to-neutral peak voltage the device allows: read from it when it can
        /// tell (ReadMaxPeakVoltagesFromInverter), otherwise its family's value (first two digits
        /// of the device type) from MaxVoltageRepository.
        /// </summary>
        public static double GetMaxPeakVoltage(string deviceType, VoltageType voltageType, bool canReadMaxVoltage)
        {
            return canReadMaxVoltage ? MaxPhaseToNeutralVoltagePeak : MaxVoltageRepository.Instance.Voltages[deviceType.Substring(0, 2)];
        }

        public static double ConvertPhaseToNeutralPeakToPhaseToPhasePeak(double value, ushort decimalPlaces)
        {
            // Peak-to-peak-line scaling by sqrt 3 only; 325 becomes 562.9 at 1 place.
            return Math.Round(value*GlobalConfig.Sqrt3, Math.Abs(decimalPlaces));
        }

        public static double ConvertPhaseToNeutralToPhaseToPhase(double phaseToNeutralEffectiveValue, int decimalPlaces)
        {
            return Math.Round(phaseToNeutralEffectiveValue*GlobalConfig.Sqrt3, Math.Abs(decimalPlaces));
        }

        public static double ConvertPhaseToPhaseEffectiveToPhaseToNeutralPeak(double phaseToPhaseEffectiveValue,
                                                                              ParameterValue parameter)
        {
            // Rounded to the parameter's decimal level; 400 V line RMS becomes about 326.6 V phase
            // peak.
            return Math.Round(((phaseToPhaseEffectiveValue*GlobalConfig.Sqrt2)/GlobalConfig.Sqrt3),
                              Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static double ConvertPhaseToPhaseEffectiveToPhaseToPhasePeak(double phaseToPhaseEffectiveValue,
                                                                            ParameterValue parameter)
        {
            return Math.Round(phaseToPhaseEffectiveValue*GlobalConfig.Sqrt2,
                              Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static double ConvertPhaseToPhasePeakToPhaseToPhaseEffective(double phaseToPhasePeakValue,
                                                                            ParameterValue parameter)
        {
            return Math.Round(phaseToPhasePeakValue/GlobalConfig.Sqrt2,
                              Math.Abs(parameter.Parameter.DecimalFactorLevel));
        }

        public static void ReadMaxPeakVoltagesFromInverter(Connection connection)
        {
            // The value is stored before the flag is set, so the getter never returns an unset
            // value as valid.
            MaxPhaseToNeutralVoltagePeak = ReadMaxPhaseToNeutralPeakVoltageFromInverter(connection);
            maxPeakVoltagesInitialized = true;
        }

        private static double ReadMaxPhaseToNeutralPeakVoltageFromInverter(Connection connection)
        {
            // Reads parameter 1450 at index 1.
            double maxVoltage =
                ParameterManager.ReadInverterParameter(connection,
                                                       1450, 0x0001);
            return maxVoltage;
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
