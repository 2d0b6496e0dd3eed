/*
 * Boolean switches bound by CommandLine Option attributes; note the alternative switch sets
 * UseRtpDirect.
 */
namespace InverterConfig.Helpers
{
    using CommandLine;

    public class CommandLineOptions
    {
        [Option("alternative")]
        public bool UseRtpDirect { get; set; }

        [Option("master")]
        public bool MasterMode { get; set; }
    }
}
