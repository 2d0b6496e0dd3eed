using System;
using System.Data;
using System.IO;
using InverterCertification;
using Xunit;

namespace Tests.InverterCertification
{
    public class ActivationManagerTests : IDisposable
    {
        private readonly String folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private String Persist(String name, params String[] serialsAndTypes)
        {
            DataTable table = ActivationManager.GetInverterDataTable();
            for (Int32 i = 0; i < serialsAndTypes.Length; i += 2)
            {
                table.Rows.Add(serialsAndTypes[i], serialsAndTypes[i + 1]);
            }

            String file = Path.Combine(folder, name);
            ActivationManager.PersistInverters(table, file);
            return file;
        }

        [Fact]
        public void PersistedListLoadsAndActivatesOnlyItsInverters()
        {
            String file = Persist("list.enc", "S1", "T1", "S2", "T2");

            Assert.Equal(2, ActivationManager.LoadActivatedInverters(file).Rows.Count);
            Assert.True(ActivationManager.IsInverterActivated("S2", "T2", file));
            Assert.False(ActivationManager.IsInverterActivated("S2", "T1", file));
            Assert.True(ActivationManager.IsCryptedFileValid(file));
        }

        [Fact]
        public void ImportMergesIntoTheStoreCountingOnlyNewEntries()
        {
            String store = Path.Combine(folder, "store.enc");
            DataTable first = ActivationManager.LoadActivatedInverters(Persist("a.enc", "S1", "T1"));
            DataTable second = ActivationManager.LoadActivatedInverters(Persist("b.enc", "S1", "T1", "S2", "T2"));

            Assert.Equal(1, ActivationManager.ImportActivatedInverters(first, store));
            Assert.Equal(1, ActivationManager.ImportActivatedInverters(second, store));
            Assert.Equal(2, ActivationManager.LoadActivatedInverters(store).Rows.Count);
            Assert.True(ActivationManager.IsInverterActivated("S1", "T1", store));
        }

        [Fact]
        public void MissingOrUndecryptableFilesReadAsNotActivated()
        {
            String plain = Path.Combine(folder, "plain.enc");
            File.WriteAllText(plain, "S1;T1");

            foreach (String file in new[] { Path.Combine(folder, "missing.enc"), plain })
            {
                Assert.False(ActivationManager.IsInverterActivated("S1", "T1", file));
                Assert.False(ActivationManager.IsCryptedFileValid(file));
            }

            Assert.False(ActivationManager.IsInverterActivated("S1", "T1", Path.Combine(folder, "none", "x.enc")));
        }

        [Fact]
        public void NullOrBlankArgumentsThrow()
        {
            Assert.Throws<ArgumentNullException>(() => ActivationManager.IsInverterActivated(null, "T1", "f"));
            Assert.Throws<ArgumentException>(() => ActivationManager.IsInverterActivated("S1", " ", "f"));
            Assert.Throws<ArgumentNullException>(() => ActivationManager.PersistInverters(null, "f"));
            Assert.Throws<ArgumentException>(() => ActivationManager.ImportActivatedInverters(new DataTable(), " "));
            Assert.Throws<ArgumentNullException>(() => ActivationManager.LoadActivatedInverters(""));
        }
    }
}
