using System;
using System.Globalization;
using System.Reflection;
using log4net;

namespace ALTEVEL.Data
{
    /// <summary>
    /// Common string functions.
    /// </summary>
    public static class DataFormatting
    {
        /// <summary>
        /// Safes the format, because the String.Format methods can except on broken message.  It then tries to re-interpret the whole thing as raw text for this cleanup.
        /// </summary>
        /// <param name="formattedMessage">The formatted message.</param>
        /// <param name="args">The args.</param>
        /// <returns>Formatted message and the args.</returns>
        public static string SafeFormat(this string formattedMessage, params object[] args)
        {
            //remove any format message.
            string message = string.Empty;
            try
            {
                // Only FormatException is caught, so a null pattern or a null args array still
                // throws.
                message = string.Format(CultureInfo.CurrentCulture, formattedMessage, args);
            }
            catch (FormatException ex)
            {
                Log.Error("Format exception (string.SafeFormat)", ex);
                // Passing the raw message as an argument keeps its broken braces from being parsed
                // again.
                message = string.Format(CultureInfo.CurrentCulture, "{0}", formattedMessage);
                foreach (var argOther in args)
                {
                    // Each argument is appended after a comma, and null becomes empty. For
                    // example, "Hi {0" with 5 and null gives "Hi {0, 5, ".
                    message = string.Format(CultureInfo.CurrentCulture, "{0}, {1}", message, argOther == null ? string.Empty : argOther.ToString());
                }
            }

            return message;
        }

        /// <summary>
        /// The static Log instance for this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  

    }
}
