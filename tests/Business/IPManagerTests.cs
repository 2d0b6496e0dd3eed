using Business.Managers;
using Xunit;

namespace Tests.Business
{
    public class IPManagerTests
    {
        [Theory]
        [InlineData("192.168.0.1", true)]
        [InlineData("inverter.local", false)]
        [InlineData("1.2.3.256", false)]
        public void IsIPv4_TellsAddressesFromHostNames(string address, bool expected)
        {
            Assert.Equal(expected, IPManager.IsIPv4(address));
        }
    }
}
