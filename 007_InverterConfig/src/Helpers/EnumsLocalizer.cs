using Business.Enums;
using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    public class EnumsLocalizer
    {
        /// <summary>
        /// Each known state maps to its localized resource text. Any unmapped value returns "-"
        /// instead of throwing.
        /// </summary>
        public static string GetInverterStateName(InverterState state)
        {
            switch (state)
            {
                case InverterState.ACTIVATION:
                    return InverterStates.InverterStateActivation;
                case InverterState.BREAK:
                    return InverterStates.InverterStateBreak;
                case InverterState.FAULT:
                    return InverterStates.InverterStateFault;
                case InverterState.GENERATED:
                    return InverterStates.InverterStateGenerated;
                case InverterState.INITIALIZATION:
                    return InverterStates.InverterStateInitialization;
                case InverterState.NO_DATA:
                    return InverterStates.InverterStateNoData;
                case InverterState.RAMP_BACK_TO_ZERO:
                    return InverterStates.InverterStateRampBackToZero;
                case InverterState.READY:
                    return InverterStates.InverterStateReady;
                case InverterState.RUN:
                    return InverterStates.InverterStateRun;
                case InverterState.SWITCHED_OFF:
                    return InverterStates.InverterStateSwitchedOff;
            }

            return "-";
        }
        
        /// <summary>
        /// Only hint, error and break have texts. Any other value, including undefined numeric
        /// casts, shows as "-".
        /// </summary>
        public static string GetErrorTypeName(ErrorType type)
        {
            switch (type)
            {
                case ErrorType.TYPE_HINT:
                    return ErrorTypes.Hint;
                case ErrorType.TYPE_ERROR:
                    return ErrorTypes.Error;
                case ErrorType.TYPE_BREAK:
                    return ErrorTypes.Break;
            }

            return "-";
        }
    }
}
