using System.IO;
using System.Xml.Serialization;
using Business.Entities;
using Business.Enums;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class ParticipantScanTests
    {
        [Fact]
        public void ParticipantScan_RunsToReadyAndFindsTheParticipants()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();

                Assert.Equal(ParticipantScanResponseType.OK, Read<ParticipantScanStartResponse>(connection.StartSCBsScanProcess()).Type);
                string update = connection.UpdateSCBsScanProcess();
                for (int i = 0; i < 20 && Read<ParticipantScanUpdateResponse>(update).Type == ParticipantScanResponseType.Run; i++)
                {
                    update = connection.UpdateSCBsScanProcess();
                }

                Assert.Equal(ParticipantScanUpdateState.StateReady, Read<ParticipantScanUpdateResponse>(update).MainState);
                Assert.Equal(new[] { "SCB0001", "SCB0002" }, Read<ParticipantScanRefreshResponse>(update).SCBs.ConvertAll(s => s.Serial));
                Assert.Equal(2, Read<ParticipantScanRefreshResponse>(connection.GetParticipantOverviewData()).SCBs.Count);
            }
        }

        private static T Read<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
