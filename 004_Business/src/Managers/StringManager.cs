/*
 * Provides string helpers: a formatting extension that falls back rather than throwing on a bad
 * pattern, and a numeric format string built from a parameter's decimal factor.
 */
using System;
using System.Reflection;
using log4net;
using ComDLL.Device.DeviceParameters;
using System.Globalization;

namespace Business.Managers
{
    public static class StringManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string SafeFormat(this string formattedMessage, params object[] args)
        {
            string formattedString = string.Empty;

            try
            {
                // Only FormatException is caught, so a null formattedMessage still throws
                // ArgumentNullException to the caller.
                formattedString = string.Format(CultureInfo.CurrentCulture, formattedMessage, args);
            }
            catch (FormatException ex)
            {
                log.Error("Format exception (string.SafeFormat)", ex);

                // Passing the message as an argument copies it verbatim, so its braces are not
                // read as placeholders again. "Value {1}".SafeFormat(5) returns "Value {1}, 5".
                formattedString = string.Format(CultureInfo.CurrentCulture, "{0}", formattedMessage);
                foreach (object arg in args)
                {
                    formattedString = string.Format(CultureInfo.CurrentCulture, "{0}, {1}", formattedString, arg.ToString());
                }
            }

            return formattedString;
        }

        public static string GetDecimalFactorFormat(ParameterValue parameter)
        {
            // The sign is dropped, so a factor level of -2 gives "F2", which prints two decimal
            // places.
            return "F" + Math.Abs(parameter.Parameter.DecimalFactorLevel).ToString(CultureInfo.CurrentCulture);
        }
    }
}
