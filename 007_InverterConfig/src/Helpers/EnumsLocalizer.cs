/*
 * Maps inverter state and error type enum values to localized display texts taken from the
 * InverterStates and ErrorTypes resource classes. Both lookups return "-" for any value without a
 * case. GetDisplayName picks one of the two lookups from the runtime type of the boxed enum and
 * falls back to the enum's own name for any other enum type.
 */
using System;
using Business.Enums;
using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    public class EnumsLocalizer
    {
        public static string GetInverterStateName(InverterState state)
        {
            switch (state)
            {
                case InverterState.ACTIVATION:
                    return InverterStates.InverterState_Activation;
                case InverterState.BREAK:
                    return InverterStates.InverterState_Break;
                case InverterState.FAULT:
                    return InverterStates.InverterState_Error;
                case InverterState.GENERATED:
                    return InverterStates.InverterState_Generated;
                case InverterState.INITIALIZATION:
                    return InverterStates.InverterState_Initialization;
                case InverterState.NO_DATA:
                    return InverterStates.InverterState_NoState;
                case InverterState.RAMP_BACK_TO_ZERO:
                    return InverterStates.InverterState_RampBackToZero;
                case InverterState.READY:
                    return InverterStates.InverterState_Ready;
                case InverterState.RUN:
                    return InverterStates.InverterState_Running;
                case InverterState.SWITCHED_OFF:
                    return InverterStates.InverterState_Shutdown;
            }

            // Any state not listed above, such as a value cast from an unknown number, ends up
            // here and shows as "-".
            return "-";
        }
        
        /// <summary>
        /// Localized name of an inverter state or error type for a text of the given resource class
        /// (InverterStates or ErrorTypes); any other value shows its own name.
        /// </summary>
        public static string GetDisplayName(Enum value, Type resourceType)
        {
            // The Enum argument is boxed, so the type test picks the lookup; the resourceType
            // argument plays no part in the result.
            if (value is InverterState)
            {
                return GetInverterStateName((InverterState)value);
            }

            // A null value fails both type tests and reaches value.ToString(), which throws a
            // NullReferenceException.
            return value is ErrorType ? GetErrorTypeName((ErrorType)value) : value.ToString();
        }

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

            // Error types without a case show as "-", the same placeholder used for unknown
            // inverter states.
            return "-";
        }
    }
}
