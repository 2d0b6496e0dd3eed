/*
 * String helpers: splitting into fixed-length chunks, copying into a SecureString, and formatting
 * that falls back to plain concatenation when the format string and the arguments don't fit.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security;

#endregion

namespace Business.Extensions
{
    public static class StringExtensions
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This is an iterator method, so the null and length checks only run when enumeration
        /// starts. Example: "abcdefg" with 3 yields "abc", "def" and "g"; an empty string yields
        /// nothing.
        /// </summary>
        public static IEnumerable<string> SplitInParts(this string s, int partLength)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            if (partLength <= 0)
                throw new ArgumentException("Part length has to be positive.", "partLength");

            for (var i = 0; i < s.Length; i += partLength)
                yield return s.Substring(i, Math.Min(partLength, s.Length - i));
        }

        /// <summary>
        /// The caller owns the returned SecureString and must dispose it; a null string throws once
        /// the foreach starts.
        /// </summary>
        public static SecureString ToSecureString(this string str)
        {
            var ss = new SecureString();
            foreach (var c in str)
            {
                ss.AppendChar(c);
            }

            return ss;
        }

        public static string SafeFormat(this string formattedMessage, params object[] args)
        {
            var result = string.Empty;
            try
            {
                result = string.Format(CultureInfo.CurrentCulture, formattedMessage, args);
            }
            catch (FormatException ex)
            {
                log.Error("Format exception (string.SafeFormat)", ex);
                // After a bad format the result is the raw message followed by each argument after
                // a comma, e.g. "Value {1}" with argument 5 gives "Value {1}, 5".
                result = string.Format(CultureInfo.CurrentCulture, "{0}", formattedMessage);

                foreach (var arg in args)
                {
                    result = string.Format(CultureInfo.CurrentCulture, "{0}, {1}", result, arg.ToString());
                }
            }

            return result;
        }
    }
}
