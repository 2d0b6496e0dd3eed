// Stand-in for the inverter: the grid protection self-test.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace InverterSimulator
{
    /// <summary>
    /// Self-test commands. SelftestStart [n,...] runs the tests n (1 minVoltage, 2 maxVoltage,
    /// 3 minFrequency, 4 maxFrequency, 5 SpannungsMittel; none = all); each SelftestUpdate moves the
    /// running test one of <see cref="SelftestSteps"/> steps from the nominal value (parameters 601
    /// and 602) to its limit. Status values: processing, passed.
    /// </summary>
    public partial class Simulator
    {
        private static readonly string[] TestNames = { "minVoltage", "maxVoltage", "minFrequency", "maxFrequency", "SpannungsMittel" };
        private static readonly double[] TestFactors = { 0.8, 1.15, -2.5, 1.5, 1.1 };
        private List<int> selftests;
        private int selftestStep;

        /// <summary>
        /// Gets or sets the number of updates each test takes.
        /// </summary>
        public int SelftestSteps { get; set; } = 3;

        [Command("DORBETEC.SelftestStart")]
        private string SelftestStart(Session session, Arguments args)
        {
            if (selftests != null && selftestStep < selftests.Count * SelftestSteps)
            {
                return "<answer type=\"error\" code=\"0\"/>";
            }

            var chosen = Enumerable.Range(0, args.Count).Select(i => args.Int(i) - 1).ToList();
            if (chosen.Any(i => i < 0 || i >= TestNames.Length))
            {
                return "<answer type=\"error\" code=\"0\"/>";
            }

            selftests = chosen.Count == 0 ? Enumerable.Range(0, TestNames.Length).ToList() : chosen;
            selftestStep = 0;
            return "<answer type=\"done\" code=\"0\"/>";
        }

        [Command("DORBETEC.SelftestUpdate")]
        private string SelftestUpdate(Session session, Arguments args)
        {
            if (selftests == null)
            {
                return "<answer type=\"error\" code=\"2\"/>";
            }

            selftestStep++;
            bool done = selftestStep >= selftests.Count * SelftestSteps;
            var xml = new StringBuilder("<answer type=\"" + (done ? "done" : "run") + "\" code=\"0\">");
            for (int t = 0; t < selftests.Count && t * SelftestSteps < selftestStep; t++)
            {
                int test = selftests[t];
                bool voltage = TestNames[test].Contains("Voltage") || test == 4;
                double nominal = Real(voltage ? (ushort)601 : (ushort)602);
                double limit = test == 2 || test == 3 ? nominal + TestFactors[test] : nominal * TestFactors[test];
                int step = System.Math.Min(SelftestSteps, selftestStep - t * SelftestSteps);
                double value = nominal + (limit - nominal) * step / SelftestSteps;
                bool finished = step == SelftestSteps;
                xml.AppendFormat(CultureInfo.InvariantCulture, "<selfTest testtype=\"{0}\" valueLimit=\"{1:0.##}\" timeLimit=\"0.2\" status=\"{2}\">",
                    TestNames[test], limit, finished ? "passed" : "processing");
                xml.AppendFormat(CultureInfo.InvariantCulture, finished ? "<finishedValue>{0:0.##}</finishedValue><finishedTime>0.1</finishedTime>" : "<actualValue>{0:0.##}</actualValue>", value);
                xml.Append("</selfTest>");
            }

            if (done)
            {
                selftests = null;
            }

            return xml.Append("</answer>").ToString();
        }

        private double Real(ushort number)
        {
            var parameter = Data.Parameters[number];
            return System.Convert.ToDouble(parameter.Values[0], CultureInfo.InvariantCulture) * System.Math.Pow(10, parameter.DecimalLevel);
        }
    }
}
