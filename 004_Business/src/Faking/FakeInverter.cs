/*
 * Simulates an inverter's selftest exchange by returning answer strings that look like XML.
 * SelftestStart has to come first: it marks the test as started and running and returns a "done"/0
 * answer. After that, SelftestUpdate returns the contents of the mock files 1, 2, 3 and 4 on
 * successive calls and then leaves the running state. Every later update returns file 4. Before
 * any start, an update returns the "not started" error answer.
 */
using System.IO;
using Business.Managers;

namespace Business.Faking
{
    public class FakeInverter
    {
        private const string startType = "done";
        private const int startCode = 0;
        private const string selftestStartAnswer = "<answer type=\"{0}\" code=\"{1}\"/>";
        private const string selftestInitializing = "<answer type=\"error\" code=\"1\"/>";
        private const string selftestNotStarted = "<answer type=\"error\" code=\"2\"/>";
        private const string selftestUpdateMiscellaneousError = "<answer type=\"error\" code=\"0\"/>";
        private const string selftestAbort = "<answer type=\"error\" code=\"3\"/>";

        private const bool inverterInitializing = false;
        private const bool miscellaneousUpdateError= false;
        private const bool abort = false;

        private bool selftestStarted;
        private bool selftestRunning;

        public string SelftestStart()
        {
            selftestStarted = true;
            selftestRunning = true;
            return StringManager.SafeFormat(selftestStartAnswer, new object[] { startType, startCode });
        }

        /// <summary>
        /// Holds the number of the next mock file to return while running. It starts at 1 and goes
        /// back to 1 once four running updates have been served, so a new SelftestStart replays
        /// files 1–4.
        /// </summary>
        private int runningCounter = 1;

        public string SelftestUpdate()
        {
            if (!selftestStarted) { return selftestNotStarted; }

            if (selftestRunning)
            {
                var result = PrepareResponse(runningCounter);
                runningCounter++;
                // After file 4 is returned the counter reaches 5. It is reset and running ends, so
                // every later update falls through to the fixed file-4 answer below.
                if (runningCounter == 5)
                {
                    runningCounter = 1;
                    selftestRunning = false;
                }
                return result;
            }
            return PrepareResponse(4);
        }

        private static string PrepareResponse(int index)
        {
            // The path is relative to the process working directory. If the file or folder is
            // missing, the StreamReader constructor throws.
            var reader = new StreamReader(StringManager.SafeFormat("SelftestMocks\\SelftestUpdate{0}.txt", new object[] { index }));
            string result = reader.ReadToEnd();
            reader.Close();
            return result;
        }
    }
}
