using System;
using System.Reflection;
using log4net;

namespace Business.Managers
{
    public static class Formulas
    {
        /// <summary>
        /// Converts degrees to radians first; 60 gives 0.5.
        /// </summary>
        public static double CosDegrees(double degrees)
        {
            return Math.Cos(Math.PI*degrees/180);
        }

        public static int GetShift(double phaseShift)
        {
            // Returns 0 for zero or positive shifts and 1 for negative ones.
            return phaseShift >= 0 ? 0 : 1;
        }

        /// <summary>
        /// Returns 0 to 180 degrees, negated when leading; 0.5 gives 60, or -60 if leading. Values
        /// outside -1..1 give NaN.
        /// </summary>
        public static double AcosDegrees(double cosine, bool isLeading)
        {
            double result = Math.Acos(cosine)*180/Math.PI;
            if (isLeading)
            {
                result = -result;
            }

            return result;
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
