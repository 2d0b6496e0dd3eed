using System.IO;
using System.Text.RegularExpressions;
using FirmwareUpdateCore;
using Xunit;

namespace Tests.FirmwareUpdateCore
{
    public class UpdateProtocolLogTests
    {
        [Fact]
        public void Protocol_HoldsTheDetailsAsWritten_ThenTimeStampedEvents()
        {
            string path = Path.GetTempFileName();
            using (var log = new UpdateProtocolLog(path))
            {
                log.WriteLine("Device type: 802R020");
                log.Log("Firmware update progress: 40%");
                log.Flush();
            }

            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal("Device type: 802R020", lines[0]);
            Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d Firmware update progress: 40%$"), lines[1]);
        }
    }
}
