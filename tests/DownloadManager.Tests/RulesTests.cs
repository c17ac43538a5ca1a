/*
 * Tests DMMiscellaneous version comparison, ProductXMLEditor's edits of the package list xrs.val,
 * and DMManager.DecompressZip. Each editing test works on a temp copy from CopyOfPackageList, so
 * the list itself stays unchanged and serves as the reference for the unchanged case.
 */
using System.IO;
using System.Text;
using DownloadManager.ProductXML;
using Repackager.Utilities;
using Xunit;

namespace DownloadManager.Tests
{
    /// <summary>
    /// The rules the jobs rest on: version comparison, the edits of xrs.val, and unzipping
    /// </summary>
    public class RulesTests
    {
        private static readonly string PackageList = Path.Combine(StandIns.Root, "stubs/AUServer/package/xrs.val");

        private static string CopyOfPackageList()
        {
            string path = Path.GetTempFileName();
            File.Copy(PackageList, path, true);
            return path;
        }

        [Theory]
        [InlineData("6.9.2", "", true, false)]
        [InlineData("6.9.2", "6.9.2", false, true)]
        [InlineData("6.9.2", "6.10.0", false, false)]
        [InlineData("6.9.2", "6.9", true, false)]
        public void VersionsCompareNumberByNumber(string version, string installed, bool higher, bool same)
        {
            DMMiscellaneous misc = new DMMiscellaneous();

            // Versions compare field by field as numbers: 6.10.0 is above 6.9.2 even though it
            // sorts lower as text, an empty installed version counts as lower, and 6.9 is lower
            // than 6.9.2 and not the same.
            Assert.Equal(higher, misc.IsHigherVersion(version, installed));
            Assert.Equal(same, misc.IsSameVersion(version, installed));
        }

        [Fact]
        public void ProxySettingsAreAddedToTheListAndItIsEncrypted()
        {
            string path = CopyOfPackageList();
            ProxyData proxyInfo = new ProxyData { HttpAddress = "proxy.example", Httpport = "8080", OverwriteSetting = true };

            // The final true matches the true later passed to Deserializer for reading the
            // encrypted result.
            new ProductXMLEditor().AddProxySettings(path, proxyInfo, true);

            Assert.StartsWith("ENCRYPTED", File.ReadAllText(path));
            XmlSerDeser list = new XmlSerDeser();
            list.Deserializer(path, true);
            Assert.Contains(list.Nodes, n => n.MatchOn.ColumnName == "gs_proxyServerHttp" && n.UpdatedValue.Value == "proxy.example");
            Assert.Contains(list.Nodes, n => n.MatchOn.ColumnName == "gs_proxyPortHttp" && n.UpdatedValue.Value == "8080");
            Assert.Contains("<ProductName>Obrefen Device Agent</ProductName>", list.decryptedStrings.ReadToEnd());

            // A list without InstallerSettings is encrypted as well
            string bare = Path.GetTempFileName();
            // An empty XmlSerDeser writes a list with no nodes and no InstallerSettings.
            new XmlSerDeser().Serializer(bare);
            new ProductXMLEditor().AddProxySettings(bare, proxyInfo, true);
            Assert.StartsWith("ENCRYPTED", File.ReadAllText(bare));

            string unchanged = CopyOfPackageList();
            // An empty ProxyData adds nothing, and the file is expected to be left exactly as it
            // was, not even encrypted.
            new ProductXMLEditor().AddProxySettings(unchanged, new ProxyData(), true);
            Assert.Equal(File.ReadAllText(PackageList), File.ReadAllText(unchanged));
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void EulaIsShownWhenTheListAsksForCpcThatTheSettingsDoNotEnable(bool gs_EnableCPC, bool shown)
        {
            string path = CopyOfPackageList();
            bool showEULA = false;

            // The copied list asks for CPC, so showEULA is set only when gs_EnableCPC is false,
            // and only then does the file get ShowEULA True.
            new ProductXMLEditor().CheckCPCForEULA(path, ref showEULA, gs_EnableCPC, true);

            Assert.Equal(shown, showEULA);
            Assert.Equal(shown, File.ReadAllText(path).Contains("<ShowEULA>True</ShowEULA>"));
        }

        [Fact]
        public void EulaAndCdmFlagsAreReadAndWritten()
        {
            string path = CopyOfPackageList();
            bool cdm = true;

            // The copied list has gs_IsCloudEnabled false, so cdm is turned from true to false.
            new ProductXMLEditor().CheckXrsForCDM(path, ref cdm, true);
            new ProductXMLEditor().EditShowEula(path, false, true);

            Assert.False(cdm);
            Assert.Contains("<ShowEULA>False</ShowEULA>", File.ReadAllText(path));
            // Flips that value to true in the text; the pattern depends on the list's own line
            // break and indentation.
            File.WriteAllText(path, File.ReadAllText(path).Replace("Value=\"gs_IsCloudEnabled\" />\n    <UpdatedValue ColumnName=\"gs_value\" Value=\"false\"", "Value=\"gs_IsCloudEnabled\" />\n    <UpdatedValue ColumnName=\"gs_value\" Value=\"true\""));
            new ProductXMLEditor().CheckXrsForCDM(path, ref cdm, true);
            Assert.True(cdm);
        }

        [Fact]
        public void DecompressZipReplacesFilesInTheFolderAndWritesNowhereElse()
        {
            // The folder is passed with a trailing separator.
            string folder = Path.Combine(Path.GetTempPath(), "unzip-test", "out") + "/";
            Directory.CreateDirectory(folder);
            DMManager manager = new DMManager();
            // A longer file is written first, so the check shows that the entry replaced it
            // instead of writing over only its start.
            File.WriteAllText(Path.Combine(folder, "xrs.val"), "a longer file left by an earlier run");

            Assert.True(manager.DecompressZip(StandIns.Zip("xrs.val", Encoding.ASCII.GetBytes("content")), folder));
            Assert.Equal("content", File.ReadAllText(Path.Combine(folder, "xrs.val")));

            // An entry whose name leads out of the folder makes DecompressZip return false, and no
            // file appears in the parent folder.
            Assert.False(manager.DecompressZip(StandIns.Zip("../escaped.txt", new byte[1]), folder));
            Assert.False(File.Exists(Path.Combine(folder, "../escaped.txt")));
        }
    }
}
