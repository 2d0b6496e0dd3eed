// Stand-in for the inverter: portal dates and the participant (SCB) scan.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace InverterSimulator
{
    /// <summary>
    /// Portal commands (the last-sent dates are the strings "portal0".."portal2") and participant scan
    /// commands (the scan walks through the states of <see cref="ScanStates"/>, one per update, finding
    /// the participants of the data file on the way).
    /// </summary>
    public partial class Simulator
    {
        private static readonly string[] ScanStates =
        {
            "StateInit", "StateNMTSend", "StateWaitLSSScanDone", "StateWaitConfigDone", "StateResetConfig",
            "StateSaveConfig", "StateSave", "StateStartMonitoring", "StateReady"
        };

        private readonly List<string[]> configured = new List<string[]>();
        private int scanState = -1;

        /// <summary>
        /// Gets how often the portal test function ran.
        /// </summary>
        public int PortalTests { get; private set; }

        [Command("DORBETEC.PORTAL_Testfunktion")]
        private string PortalTest(Session session, Arguments args)
        {
            PortalTests++;
            return "1";
        }

        [Command("DORBETEC.PORTAL_GetFlash")]
        private string PortalGetFlash(Session session, Arguments args)
        {
            return Quote(String("portal" + args.Int(0).ToString(CultureInfo.InvariantCulture)));
        }

        [Command("DORBETEC.PORTAL_SetFlash")]
        private string PortalSetFlash(Session session, Arguments args)
        {
            string key = "portal" + args.Int(0).ToString(CultureInfo.InvariantCulture);
            String(key);
            Data.Strings[key] = args.Raw.Trim().Substring(args.Text(0).Length).Trim(' ', ',', '"');
            return Quote(Data.Strings[key]);
        }

        [Command("DORBETEC.GAKMANAGER_GetAllGakIdsAsXml")]
        private string ParticipantOverview(Session session, Arguments args)
        {
            return "<answer type=\"done\" code=\"0\">" + Scbs(configured) + "</answer>";
        }

        [Command("DORBETEC.GAKMANAGER_ParticipantScan_Start")]
        private string ParticipantScanStart(Session session, Arguments args)
        {
            if (scanState >= 0)
            {
                return "<answer type=\"error\" code=\"0\"/>";
            }

            scanState = 0;
            configured.Clear();
            return "<answer type=\"done\" code=\"0\"/>";
        }

        [Command("DORBETEC.GAKMANAGER_ParticipantScan_Update")]
        private string ParticipantScanUpdate(Session session, Arguments args)
        {
            if (scanState < 0)
            {
                return "<answer type=\"error\" code=\"2\"/>";
            }

            string main = ScanStates[scanState];
            if (scanState == 2)
            {
                configured.AddRange(Data.Participants);
            }

            scanState++;
            bool done = scanState == ScanStates.Length;
            string sub = done ? main : ScanStates[scanState];
            scanState = done ? -1 : scanState;
            return "<answer type=\"" + (done ? "done" : "run") + "\" code=\"0\"><mainState>" + main + "</mainState><subState>" + sub + "</subState>"
                + Scbs(configured) + "</answer>";
        }

        private static string Scbs(IEnumerable<string[]> participants)
        {
            return string.Concat(participants.Select(p => "<scb id=\"" + p[0] + "\" type=\"" + p[1] + "\" serial=\"" + p[2] + "\"/>"));
        }
    }
}
