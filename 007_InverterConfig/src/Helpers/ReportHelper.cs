/*
 * Builds composite format strings for self-test reports, leaving placeholders for the caller to
 * fill later. Each line pairs a localized label, left-aligned to 30 characters, with a
 * placeholder. The header takes arguments {0} to {4} plus a free message line; the test block
 * takes {0} to {5}. Both end with a dashed separator.
 */
namespace InverterConfig.Helpers
{
    using System.Text;

    public class ReportHelper
    {
        public string CreateReportHeader(string additionalMessage)
        {
            StringBuilder template = new StringBuilder();
            // The literal "{0}" is passed as an argument, so it lands in the output unformatted,
            // giving the label padded to 30 characters, then ":{0}".
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.InverterType, "{0}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.FirmwareVersion, "{1}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.SerialNumber, "{2}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.Date, "{3}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.Time, "{4}");
            template.AppendLine();
            // The message is itself used as a format string with no arguments, so an unescaped
            // placeholder such as {0} in it throws FormatException.
            template.AppendFormat(additionalMessage);
            template.AppendLine();
            template.AppendLine("-----------------------------------");

            return template.ToString();
        }

        /// <summary>
        /// Placeholders 0 to 5 are test name, threshold value, finished value, threshold cutoff
        /// time, finished time and result.
        /// </summary>
        public string CreateReportTestTemplate()
        {
            StringBuilder template = new StringBuilder();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.TestName, "{0}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.TresholdValue, "{1}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.FinishedValue, "{2}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.TresholdCutoffTime, "{3}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.FinishedTime, "{4}");
            template.AppendLine();
            template.AppendFormat("{0, -30}:{1}", Resources.SelftestWindow.Result, "{5}");
            template.AppendLine();
            template.AppendLine("-----------------------------------");

            return template.ToString();
        }
    }
}
