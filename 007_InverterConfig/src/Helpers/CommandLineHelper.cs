using CommandLine;
using System;
using System.Windows;
using log4net;
using System.Reflection;
using Business;
using Microsoft.Win32;


namespace InverterConfig.Helpers
{
    /// <summary>
    /// Reads the process arguments once at startup and stores the result in static settings.
    /// </summary>
    public class CommandLineHelper
    {
		//Do not put the Log in the RegisterTypes(). From the log4net user manual:
		//"An application will typically use a static GetLogger method call to initialise a private static readonly log field to reference an ILog instance."
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
        public static bool MasterMode { get; set; }

        public void ParseCommandLineParameters()
        {
            CommandLineOptions options = new CommandLineOptions();
            Parser parser = new Parser();

            // On a parse failure the settings are left untouched and only a log entry is written.
            if (parser.ParseArguments<CommandLineOptions>(Environment.GetCommandLineArgs()).WithParsed(parsed => options = parsed) is Parsed<CommandLineOptions>)
            {
                BusinessSettings.Default.UseStandardProtocol = !options.UseRtpDirect;
                // Master mode needs both the command-line flag and the registry value 1. If the
                // flag is given without the value, a warning is shown.
                MasterMode = options.MasterMode && MasterRegistryKeyPresent();
                if (options.MasterMode && !MasterMode)
                {

                    MessageBox.Show(Resources.Default.CantStartMasterMode, Helpers.AssemblyInformation.ProductName,
                                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            else
            {
                Log.Error("Failed to parse command-line parameters");
            }
        }

        private bool MasterRegistryKeyPresent()
        {
            // Registry.GetValue returns null when the key is missing and the default 0 when only
            // the value is missing. The cast needs a DWORD value.
            int? result = (int?)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BriraDex\AE SetUp", "EnableMasterMode", 0);

            return result.HasValue && result == 1;
        }
    }
}
