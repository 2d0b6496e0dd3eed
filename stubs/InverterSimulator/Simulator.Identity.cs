// Stand-in for the inverter: identity strings, clock, error log and reset.
using System;
using System.Globalization;
using System.Linq;

namespace InverterSimulator
{
    /// <summary>
    /// Identity, clock and error log commands.
    /// </summary>
    public partial class Simulator
    {
        private const string TimeFormat = "dd.MM.yyyy H:m:s";
        private const string LogTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private TimeSpan clockOffset;

        /// <summary>
        /// Gets the inverter's clock.
        /// </summary>
        public DateTime Now => DateTime.Now + clockOffset;

        [Command("DORBETEC.GetStringParameter")]
        private string GetStringParameter(Session session, Arguments args)
        {
            return Quote(String(args.Int(0).ToString(CultureInfo.InvariantCulture)));
        }

        [Command("DORBETEC.SetStringParameter")]
        private string SetStringParameter(Session session, Arguments args)
        {
            string key = args.Int(0).ToString(CultureInfo.InvariantCulture);
            String(key);
            Data.Strings[key] = args.Text(2);
            return Quote(Data.Strings[key]);
        }

        [Command("DORBETEC.GetFirmwareVersion")]
        private string GetFirmwareVersion(Session session, Arguments args)
        {
            return Quote(String("fw"));
        }

        [Command("DORBETEC.I2C5200_EEPROM_GetMacAddress")]
        private string GetMacAddress(Session session, Arguments args)
        {
            return Quote(String("mac"));
        }

        [Command("DORBETEC.GetTime")]
        private string GetTime(Session session, Arguments args)
        {
            return Quote(Now.ToString(TimeFormat, CultureInfo.InvariantCulture));
        }

        [Command("DORBETEC.SetTime")]
        private string SetTime(Session session, Arguments args)
        {
            if (!DateTime.TryParseExact(args.Raw.Trim().Trim('"'), "d.M.yyyy H:m:s", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
            {
                throw new CommandException("Bad time " + args.Raw);
            }

            clockOffset = time - DateTime.Now;
            return GetTime(session, args);
        }

        [Command("DORBETEC.GLOBPPC_KillAllFutureTimes")]
        private string KillAllFutureTimes(Session session, Arguments args)
        {
            DateTime now = Now;
            int removed = Data.Errors.RemoveAll(e => DateTime.ParseExact(e[0], LogTimeFormat, CultureInfo.InvariantCulture) > now);
            return removed.ToString(CultureInfo.InvariantCulture);
        }

        [Command("COMDLL.GetLastErrors")]
        private string GetLastErrors(Session session, Arguments args)
        {
            // Data file order: date;code;type;state;short;long;text. Reply order: date;code;text;type;state;short;long.
            return string.Join("|", Enumerable.Reverse(Data.Errors).Take(args.Int(0))
                .Select(e => string.Join(";", e[0], e[1], e[6], e[2], e[3], e[4], e[5])));
        }

        [Command("DORBETEC.Reset")]
        private string Reset(Session session, Arguments args)
        {
            Data.Errors.Add(new[] { Now.ToString(LogTimeFormat, CultureInfo.InvariantCulture), "000000", "0", "0", "0", "0", "Ack: Reset " + args.Text(0) });
            Reboot(session, args);
            return Quote(args.Text(0));
        }

        private static string Quote(string text)
        {
            return "\"" + text + "\"";
        }

        private string String(string key)
        {
            if (!Data.Strings.TryGetValue(key, out string value))
            {
                throw new CommandException("Unknown string parameter " + key);
            }

            return value;
        }
    }
}
