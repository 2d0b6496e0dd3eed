using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Business.Entities;
using Business.Enums;
using Business.Managers;
using Xunit;

namespace Tests.Business
{
    [Collection("Inverter")]
    public class SelftestManagerTests
    {
        [Fact]
        public async Task RunSelftest_RunsToItsEnd_AndTheReportFileIsWritten()
        {
            using (var inverter = new Inverter())
            {
                var connection = inverter.Connect();
                Assert.Equal(AnswerType.Error, SelftestManager.RunSelftest(connection, 9).Type);
                Assert.False(SelftestManager.IsSelftestRunning);
                inverter.Simulator.SelftestSteps = 2;
                var end = new TaskCompletionSource<SelftestAnswer>();
                SelftestManager.SelftestUpdateEvent onUpdate = a =>
                {
                    if (a.Type != AnswerType.Run)
                    {
                        end.TrySetResult(a);
                    }
                };
                SelftestManager.SelftestUpdate += onUpdate;
                try
                {
                    Assert.Equal(AnswerType.Done, SelftestManager.RunSelftest(connection, 1).Type);
                    Assert.Same(end.Task, await Task.WhenAny(end.Task, Task.Delay(10000)));
                }
                finally
                {
                    SelftestManager.SelftestUpdate -= onUpdate;
                }

                var test = Assert.Single((await end.Task).Selftests);
                var file = Path.GetTempFileName();
                SelftestManager.SaveReportFile(file, "Self-test\n", "{0} {1} {2} {5}\n", new List<TestReport>
                {
                    new TestReport
                    {
                        TestName = test.TestType, TresholdValue = test.ValueLimit.ToString(CultureInfo.InvariantCulture),
                        FinishedValue = test.FinishedValue.ToString(CultureInfo.InvariantCulture), Status = test.Status.ToString()
                    }
                });

                Assert.Equal("Self-test\nminVoltage 184 184 Pass\n", File.ReadAllText(file));
                File.Delete(file);
            }
        }
    }
}
