using System.Collections.Generic;
using System.Collections.ObjectModel;
using Business.DeviceCapabilities;
using Business.InverterScan;
using Business.Serialization;
using Xunit;

namespace Tests.Business
{
    public class ObjectEncoderTests
    {
        [Fact]
        public void KnownInverters_ComeBackAsTheSameObservableList()
        {
            var known = new ObservableCollection<InverterScanRecord>
            {
                new InverterScanRecord { IPAddress = "127.0.0.1", Port = 502, Serial = "1234567890", InverterType = "802R020", Compatibility = DeviceCompatibility.Old }
            };
            var encoder = new ObjectEncoder();

            var decoded = encoder.Base64Decode<IList<InverterScanRecord>>(encoder.Base64Encode(known));

            Assert.IsType<ObservableCollection<InverterScanRecord>>(decoded);
            Assert.Equal(known, decoded);
            Assert.Equal(502, decoded[0].Port);
            Assert.Equal(DeviceCompatibility.Old, decoded[0].Compatibility);
        }
    }
}
