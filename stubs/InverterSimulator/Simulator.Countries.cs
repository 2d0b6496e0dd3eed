// Stand-in for the inverter: the country list.
using System.Globalization;
using System.Linq;

namespace InverterSimulator
{
    /// <summary>
    /// Country commands.
    /// </summary>
    public partial class Simulator
    {
        [Command("DORBETEC.GetLaendercodeListe")]
        private string GetCountryList(Session session, Arguments args)
        {
            return "[" + string.Join(",", Data.Countries.Select((c, i) => string.Format(CultureInfo.InvariantCulture, "{{\"{0}\",\"{1}\",\"{2}\"}}", i, c.Value, c.Key))) + "]";
        }
    }
}
