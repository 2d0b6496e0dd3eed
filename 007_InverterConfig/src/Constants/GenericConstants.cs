/*
 * Shared string, number and character constants for messages, file names, paths and file-dialog
 * filters.
 */
namespace InverterConfig.Constants
{
    public class GenericConstants
    {
        /// <summary>
        /// Format template whose {0} placeholder is filled in by a formatting call.
        /// </summary>
        public const string RebootReason = "Reset by {0}";

        public const string CopyrightText = "Copyright ©";
        public const string LogoPath = @"..\..\Icons\CompanyLogo.jpg";

        // Localization
        public const string HelpPDFPath = @"\Documents\User-Manual.pdf";
        public const string TestSchemaPath = @"Documents\TestSchema.xsd";

        // File extensions
        public const string ReportFileExtension = ".txt";
        /// <summary>
        /// The filter strings begin with '|' so they can follow a description text, giving the
        /// 'Description|*.ext' pairs that file dialogs expect.
        /// </summary>
        public const string SaveReportFilter = "|*.txt";

        public const string EncryptedFileExtension = ".enc";
        public const string EncryptedFileFilter = "|*.enc";

        public const string ParamListPdfExtension = ".pdf";
        public const string SecureFWPExtension = ".rfwps";

        public const string ParamListXmlExtension = ".plst";
        public const string ImportParametersFilter = "|*.plst";

        public const string ErrorEventFilter = "|*.xml";

        public const string AllFilesFilter = "|*.*";

        public const string NoInverterStateOnError = "-";

        /// <summary>
        /// The {0} item takes a DateTime and renders it as year-month-day_hour-minute-second, which
        /// keeps the file name free of ':' characters.
        /// </summary>
        public const string DefaultXmlErrorExportFileName = "ErrorMemory-{0:yyyy-MM-dd_HH-mm-ss}.xml";
        public const string DefaultUpdateProtocolFileNameTemplate = "UpdateProtocol-{0:yyyy-MM-dd_HH-mm-ss}.txt";

        public const int PeriodicReadInterval = 1000;
        public const int PasswordLength = 10;

        public const string Dots = @"...";
        public const string Dash = @"-";

        public const char Underscore = '_';

        public static readonly char[] DefaultFilenameIllegalCharacters =
                                        new char[] { '\\', '/', ':', '*', '?', ',', '\"', '<', '>', '|', '\'', '[', ']', ';' };

        /// <summary>
        /// Unlike the file-name set, it contains no '\\' or ':', the characters a drive-qualified
        /// folder path needs.
        /// </summary>
        public static readonly char[] DefaultFileLocationIllegalCharacters =
                                        new char[] { '/', '*', '?', ',', '\"', '<', '>', '|', ',', '[', ']', ';' };
    }
}
