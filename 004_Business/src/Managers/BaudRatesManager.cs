using System;
using System.Collections.Generic;
using System.Reflection;
using Business.Enums;
using log4net;

namespace Business.Managers
{
    /// <summary>
    /// Managers should be static. Therefore I don't make a shared ancestor for managers. 
    /// </summary>
    public static class BaudRatesManager
    {
        /// <summary>
        /// This call is not expensive. Therefore I don't make static list of all baud rates.
        /// Even it may cause problems in the future if baud rates will be set from XML or smth else.
        /// </summary>
        /// <returns></returns>
        public static IDictionary<UInt32, String> GetBaudRateValueNamePairs()
        {
            // Keys come from the BaudRate values, and each name is the number itself, e.g. 9600
            // becomes "9600", not the enum member name.
            IDictionary<UInt32, String> valueNamePairs = new Dictionary<UInt32, String>();

            Array baudRates = Enum.GetValues(typeof (BaudRate));
            // Iterating as UInt32 only works while the BaudRate enum's underlying values convert
            // to that type.
            foreach (UInt32 baudRate in baudRates)
            {
                valueNamePairs.Add(baudRate, baudRate.ToString());
            }

            return valueNamePairs;
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
