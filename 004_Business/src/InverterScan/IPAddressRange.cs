/*
 * First and last scan addresses as strings, filled in by NetworkService.GetRangeOfSubnet.
 */
namespace Business.InverterScan
{
    public class IPAddressRange
    {
        public string Start { get; set; }

        public string End { get; set; }
    }
}
