/*
 * Checks that XmlSerDeser reads a repackaged-value list as plain XML and after encryption with
 * either Crypt method, giving both the parsed nodes and the whole text in decryptedStrings.
 */
using System.IO;
using Repackager;
using Repackager.Utilities;
using Xunit;

namespace DownloadManager.Tests
{
    public class RepackagerTests
    {
        /// <summary>
        /// One RepackagedValue followed by InstallerSettings; only the RepackagedValue becomes a
        /// node, while the InstallerSettings text is found in decryptedStrings.
        /// </summary>
        private const string List = "<?xml version=\"1.0\"?><ArrayOfRepackagedValue><RepackagedValue><Table>globalSettings</Table><Overwrite>true</Overwrite>"
            + "<MatchOn ColumnName=\"gs_name\" Value=\"gs_EnableCPC\" /><UpdatedValue ColumnName=\"gs_value\" Value=\"true\" Type=\"bool\" /></RepackagedValue>"
            + "<InstallerSettings><ProductName>P</ProductName></InstallerSettings></ArrayOfRepackagedValue>";

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EncryptedListIsReadWithItsCipher(bool isAES)
        {
            Crypt crypt = new Crypt();
            string path = Path.GetTempFileName();
            // An encrypted file carries the "ENCRYPTED" prefix. EncryptString pairs with isAES
            // true and encryptString with false, the same flag that Deserializer takes.
            File.WriteAllText(path, "ENCRYPTED" + (isAES ? crypt.EncryptString(List) : crypt.encryptString(List)));

            XmlSerDeser serDeser = new XmlSerDeser();
            serDeser.Deserializer(path, isAES);

            Assert.Equal("gs_EnableCPC", Assert.Single(serDeser.Nodes).MatchOn.Value);
            Assert.Contains("<InstallerSettings>", serDeser.decryptedStrings.ReadToEnd());
        }

        [Fact]
        public void PlainListIsReadAsIs()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, List);

            XmlSerDeser serDeser = new XmlSerDeser();
            // Without the prefix the file is read as plain XML even though true is passed, and
            // decryptedStrings gives the text back unchanged.
            serDeser.Deserializer(path, true);

            Assert.Equal("true", Assert.Single(serDeser.Nodes).UpdatedValue.Value);
            Assert.Equal(List, serDeser.decryptedStrings.ReadToEnd());
        }
    }
}
