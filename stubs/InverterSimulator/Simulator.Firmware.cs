// Stand-in for the inverter: firmware upload over RTP and the burn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace InverterSimulator
{
    /// <summary>
    /// Firmware commands: chunks are uploaded to "ram:", a package in "ram:" or "ffs:" is burnt, and
    /// the burn advances by <see cref="BurnStep"/> percent at each status poll, then applies the
    /// package: a file named as the firmware window takes it, e.g. "AEFP_300-802-33-00-S.rfwps",
    /// makes string parameter 0 (the firmware package) "RFP-802-33-00-S".
    /// </summary>
    public partial class Simulator
    {
        private readonly List<byte> upload = new List<byte>();
        private int uploadTotal;
        private string burnFile;
        private string burnState;
        private int burnProgress;

        /// <summary>
        /// Gets the files held by the inverter, by "ram:name" or "ffs:name".
        /// </summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        /// <summary>
        /// Gets or sets how many percent a burn advances per status poll.
        /// </summary>
        public int BurnStep { get; set; } = 50;

        [Command("DORBETEC.Update_UploadFirmwarePackage")]
        private string UploadFirmwarePackage(Session session, Arguments args)
        {
            int offset = args.Int(0);
            if (offset == 0)
            {
                upload.Clear();
                uploadTotal = args.Int(1);
            }

            if (offset != upload.Count)
            {
                return upload.Count.ToString(CultureInfo.InvariantCulture);
            }

            if (args.Int(1) != uploadTotal)
            {
                throw new CommandException("Total size changed during upload");
            }

            upload.AddRange(Convert.FromBase64String(args.Text(2)));
            if (upload.Count > uploadTotal)
            {
                throw new CommandException("More bytes than announced");
            }

            int nameEnd = upload.IndexOf(0);
            if (upload.Count == uploadTotal && nameEnd > 0)
            {
                Files["ram:" + Encoding.ASCII.GetString(upload.Take(nameEnd).ToArray())] = upload.Skip(nameEnd + 1).ToArray();
            }

            return upload.Count.ToString(CultureInfo.InvariantCulture);
        }

        [Command("DORBETEC.Update_FirmwarePackage")]
        private string UpdateFirmwarePackage(Session session, Arguments args)
        {
            string file = args.Text(0) + args.Text(2);
            if (burnState == "inprogress")
            {
                return Quote("<result startresult=\"busy\" errorcode=\"3\" errorstring=\"burn in progress\"/>");
            }

            if (!Files.ContainsKey(file))
            {
                return Quote("<result startresult=\"error\" errorcode=\"2\" errorstring=\"file not found: " + file + "\"/>");
            }

            burnFile = file;
            burnState = "inprogress";
            burnProgress = 0;
            string flag = string.Join(" ", Enumerable.Range(3, args.Count - 3).Select(args.Text));
            return Quote("<result startresult=\"ok\" flag=\"" + flag + "\" errorcode=\"0\" errorstring=\"\"/>");
        }

        [Command("DORBETEC.Update_FirmwarePackage_Status")]
        private string FirmwarePackageStatus(Session session, Arguments args)
        {
            string errors = string.Empty;
            if (burnState == "inprogress")
            {
                burnProgress = Math.Min(100, burnProgress + BurnStep);
                if (burnProgress == 100)
                {
                    burnState = Files[burnFile].Length == 0 ? "error" : "done";
                    errors = burnState == "error" ? "<x errorcode=\"1\"/>" : string.Empty;
                    var package = Regex.Match(Path.GetFileNameWithoutExtension(burnFile.Substring(burnFile.IndexOf(':') + 1)), @"^AEFP_\d+(-\d{3}-\d+-\d+(-.*)?)$");
                    if (burnState == "done" && package.Success)
                    {
                        Data.Strings["0"] = "RFP" + package.Groups[1].Value;
                    }

                    BootCount++;
                }
            }

            return Quote("<status state=\"" + (burnState ?? "idle") + "\" prog=\"" + burnProgress + "\">" + errors + "</status>");
        }
    }
}
