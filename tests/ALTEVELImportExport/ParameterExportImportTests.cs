using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ALTEVEL.Data;
using ALTEVEL.ImportExport;
using ComDLL.ConnectionSettings;
using ComDLL.Device;
using InverterSimulator;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests.ALTEVELImportExport
{
    public class ParameterExportImportTests : IDisposable
    {
        private const string Inverter = @"S;0;RFP-802R020-32-11-S
S;20;802R020
S;43;1234567890
W;Einrichter;1111
W;SpCountrySettings;6666
P;300;0;ushort;0;0;1000;User;1;10;Contrast
P;500;0-2;short;0;-100;100;User;1;0;Offsets
P;601;0;ushort;-1;1000;2770;Einrichter;1;2300;Nominal voltage
P;700;0-1;float;0;45;65;SpCountrySettings;1;50;Frequency limits";

        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        private readonly List<IDisposable> simulators = new List<IDisposable>();

        public void Dispose()
        {
            simulators.ForEach(s => s.Dispose());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExportToXml_ImportAndWriteToASecondInverter_GivesItTheSameValues()
        {
            Simulator source = Start();
            source.Data.Parameters[300].Values[0] = (ushort)20;
            source.Data.Parameters[500].Values[2] = (short)-7;
            source.Data.Parameters[601].Values[0] = (ushort)2400;
            source.Data.Parameters[700].Values[1] = 49.5f;
            string file = Path.Combine(folder, "list.plst");
            new ParameterExporter(Connect(source)).WriteToXml(true, file, CancellationToken.None);

            var list = new ParameterList();
            Assert.True(new ParameterImporter(null).ImportParameterListFile(file, ref list));
            Simulator target = Start();
            Device device = Connect(target);
            device.SetPassword(1111);
            device.SetPassword(6666);
            var importer = new ParameterImporter(device) { CanSaveCountrySettings = true, CanSaveGridManagement = true, CanSaveUserSettings = true };
            importer.WriteParametersList(list.GetAllParameterValues(), true, CancellationToken.None);

            Assert.False(importer.HasImportError);
            Assert.Equal(7, list.Count());
            Assert.All(source.Data.Parameters.Values, p => Assert.Equal(p.Values, target.Data.Parameters[p.Number].Values));
        }

        [Fact]
        public void ExportToPdf_WritesAReadablePdfNamingTheDevice()
        {
            string file = Path.Combine(folder, "list.pdf");
            var exporter = new ParameterExporter(Connect(Start()));
            var progress = new List<double>();
            exporter.ProgressValueChanged += (s, e) => progress.Add(e.Value);

            exporter.WriteToPdf(true, file, CancellationToken.None);

            Assert.StartsWith("%PDF-", File.ReadAllText(file));
            var document = PdfReader.Open(file, PdfDocumentOpenMode.Import);
            Assert.Equal(1, document.PageCount);
            Assert.Equal("802R020 1234567890 (RFP-802R020-32-11-S)", document.Info.Title);
            Assert.Equal(100, progress.Last());
            Assert.False(exporter.HasExportError);
        }

        [Theory]
        [InlineData("not a parameter list")]
        [InlineData("<Settings><Parameter PNU=\"300\"><Index>0</Index><Value>1</Value></Parameter></Settings>")]
        [InlineData("<Parameters><Parameter><Index>0</Index><Value>1</Value></Parameter></Parameters>")]
        public void ImportParameterListFile_RefusesAFileThatIsNoParameterList(string content)
        {
            var list = new ParameterList();
            ParameterList before = list;

            Assert.False(new ParameterImporter(null).ImportParameterListFile(Write(content), ref list));
            Assert.Same(before, list);
        }

        [Fact]
        public void WriteParametersList_StopsWhenCancelled()
        {
            Simulator target = Start();
            var importer = new ParameterImporter(Connect(target)) { CanSaveUserSettings = true };
            var cancel = new CancellationTokenSource();
            importer.ProgressValueChanged += (s, e) => cancel.Cancel();

            Assert.Throws<OperationCanceledException>(() => importer.WriteParametersList(Import("<Parameter PNU=\"500\"><Index>0</Index><Value>1</Value></Parameter><Parameter PNU=\"500\"><Index>1</Index><Value>2</Value></Parameter>"), true, cancel.Token));
            Assert.Equal(new object[] { (short)1, (short)0, (short)0 }, target.Data.Parameters[500].Values);
        }

        [Fact]
        public void WriteParametersList_ListsRefusedValuesInFaultsAndSkipsGroupsNotToSave()
        {
            Simulator target = Start();
            var importer = new ParameterImporter(Connect(target)) { CanSaveUserSettings = true, CanSaveGridManagement = true };

            importer.WriteParametersList(Import("<Parameter PNU=\"601\"><Index>0</Index><Value>2400</Value></Parameter><Parameter PNU=\"700\"><Index>1</Index><Value>49</Value></Parameter><Parameter PNU=\"300\"><Index>0</Index><Value>20</Value></Parameter>"), true, CancellationToken.None);

            Assert.True(importer.HasImportError);
            Assert.Equal((601, 0), importer.Faults.Select(f => ((int)f.Pnu, (int)f.Index)).Single());
            Assert.Equal((ushort)20, target.Data.Parameters[300].Values[0]);
            Assert.Equal(50f, target.Data.Parameters[700].Values[1]);
        }

        [Fact]
        public void WriteParametersList_ToADeviceGoneAfterConnecting_EndsWithConnectionLost()
        {
            Simulator target = Start();
            Device device = SaveTarget((ushort)target.Port);
            Assert.True(device.Connect(false));
            target.Dispose();
            var importer = new ParameterImporter(device);

            var error = Assert.Throws<SavingException>(() => importer.WriteParametersList(Import("<Parameter PNU=\"300\"><Index>0</Index><Value>20</Value></Parameter>"), true, CancellationToken.None));
            Assert.Equal(SaveFailReason.ConnectionLost, error.Reason);
        }

        private Simulator Start()
        {
            string dataFile = Write(Inverter);
            var simulator = new Simulator(0, dataFile).Start();
            simulators.Add(simulator);
            return simulator;
        }

        private static Device Connect(Simulator simulator)
        {
            var device = (Device)new DeviceFactory().CreateDevice(new EthernetConnectionSettings { IpAddress = "127.0.0.1", Port = (ushort)simulator.Port });
            device.Connect();
            return device;
        }

        /// <summary>
        /// The device as MultiMelriTro's SaveParametersToInverter builds it: USS address 0, spoken on port 21062.
        /// </summary>
        private static Device SaveTarget(ushort port)
        {
            return new Device(new ProtocolManager(new EthernetConnectionSettings { IpAddress = "127.0.0.1", Port = port, UssAddress = 0, UseUssProtocol = port == 21062 }));
        }

        private List<ComDLL.Device.DeviceParameters.ParameterValue> Import(string parameters)
        {
            var list = new ParameterList();
            Assert.True(new ParameterImporter(null).ImportParameterListFile(Write("<Parameters>" + parameters + "</Parameters>"), ref list));
            return list.GetAllParameterValues();
        }

        private string Write(string content)
        {
            string path = Path.Combine(folder, Guid.NewGuid() + ".txt");
            File.WriteAllText(path, content);
            return path;
        }
    }
}
