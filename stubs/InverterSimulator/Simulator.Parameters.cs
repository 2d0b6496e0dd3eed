// Stand-in for the inverter: parameter table, passwords, flash and reboot.
using System.Globalization;
using System.Linq;
using ComDLL.Device.DeviceParameters;

namespace InverterSimulator
{
    /// <summary>
    /// Parameter commands. COMDLL.* are the ComDLL stand-in's own requests for the parameter channel.
    /// </summary>
    public partial class Simulator
    {
        private bool autoFlush = true;

        /// <summary>
        /// Gets how often the inverter rebooted (reboot or reset command).
        /// </summary>
        public int BootCount { get; private set; }

        [Command("COMDLL.Describe")]
        private string Describe(Session session, Arguments args)
        {
            return string.Join("|", Data.Parameters.Values.Select(p => string.Join(";", p.Number, p.Values.Count, p.TypeName, p.DecimalLevel,
                Format(p.Lower), Format(p.Upper), (int)p.Level, p.Storable ? 1 : 0)));
        }

        [Command("COMDLL.Read")]
        private string Read(Session session, Arguments args)
        {
            var parameter = Find(args.Int(0));
            return Format(parameter.Values[Index(parameter, args.Int(1))]);
        }

        [Command("COMDLL.Write")]
        [Command("DORBETEC.SetParameter")]
        private string Write(Session session, Arguments args)
        {
            var parts = args.Raw.Split(new[] { ',' }, 3);
            var parameter = Find(args.Int(0));
            int index = Index(parameter, args.Int(1));
            if (parts.Length < 3)
            {
                throw new CommandException("Missing value");
            }

            object value = parameter.Parse(parts[2].Trim().Trim('"'));
            if (!MayWrite(session, parameter.Level))
            {
                throw new CommandException("Parameter " + parameter.Number + " needs password level " + parameter.Level);
            }

            if (!parameter.InRange(value))
            {
                throw new CommandException("Value " + Format(value) + " out of range [" + Format(parameter.Lower) + ", " + Format(parameter.Upper) + "] for parameter " + parameter.Number);
            }

            parameter.Values[index] = value;
            if (autoFlush && parameter.Storable)
            {
                parameter.Flash[index] = value;
            }

            return Format(value);
        }

        [Command("COMDLL.Password")]
        private string Password(Session session, Arguments args)
        {
            uint password = uint.Parse(args.Text(0), CultureInfo.InvariantCulture);
            if (password == 0)
            {
                session.Unlocked.Clear();
                return PasswordLevel.User.ToString();
            }

            var match = Data.Passwords.Where(p => p.Value == password).Select(p => (PasswordLevel?)p.Key).FirstOrDefault();
            if (match == null)
            {
                throw new CommandException("Wrong password");
            }

            session.Unlocked.Add(match.Value);
            return match.Value.ToString();
        }

        [Command("DORBETEC.PARAM_GetNummernListe")]
        private string NumberList(Session session, Arguments args)
        {
            return "{" + string.Join(",", Data.Parameters.Keys) + "}";
        }

        [Command("DORBETEC.PARAM_GetArraySizeFor")]
        private string ArraySize(Session session, Arguments args)
        {
            return Find(args.Int(0)).Values.Count.ToString(CultureInfo.InvariantCulture);
        }

        [Command("DORBETEC.PARAM_AutoFlushing_Disable")]
        private string DisableAutoFlush(Session session, Arguments args)
        {
            autoFlush = false;
            return "0";
        }

        [Command("DORBETEC.PARAM_AutoFlushing_Enable")]
        private string EnableAutoFlush(Session session, Arguments args)
        {
            autoFlush = true;
            return "1";
        }

        [Command("DORBETEC.GLOBPPC_WS_WriteFlash")]
        private string WriteFlash(Session session, Arguments args)
        {
            int written = 0;
            foreach (var parameter in Data.Parameters.Values.Where(p => p.Storable))
            {
                for (int i = 0; i < parameter.Values.Count; i++)
                {
                    written += Equals(parameter.Flash[i], parameter.Values[i]) ? 0 : 1;
                    parameter.Flash[i] = parameter.Values[i];
                }
            }

            return written.ToString(CultureInfo.InvariantCulture);
        }

        [Command("DORBETEC.GLOBPPC_Reboot")]
        private string Reboot(Session session, Arguments args)
        {
            foreach (var parameter in Data.Parameters.Values.Where(p => p.Storable))
            {
                for (int i = 0; i < parameter.Values.Count; i++)
                {
                    parameter.Values[i] = parameter.Flash[i];
                }
            }

            autoFlush = true;
            session.Unlocked.Clear();
            BootCount++;
            return BootCount.ToString(CultureInfo.InvariantCulture);
        }

        private static string Format(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool MayWrite(Session session, PasswordLevel level)
        {
            return level == PasswordLevel.User || session.Unlocked.Contains(level)
                || (level <= PasswordLevel.Debug && session.Unlocked.Any(u => u >= level && u <= PasswordLevel.Debug));
        }

        private static int Index(InverterData.Parameter parameter, int index)
        {
            if (index < 0 || index >= parameter.Values.Count)
            {
                throw new CommandException("Parameter " + parameter.Number + " has no index " + index);
            }

            return index;
        }

        private InverterData.Parameter Find(int number)
        {
            if (number < 0 || number > ushort.MaxValue || !Data.Parameters.TryGetValue((ushort)number, out var parameter))
            {
                throw new CommandException("Unknown parameter " + number);
            }

            return parameter;
        }
    }
}
