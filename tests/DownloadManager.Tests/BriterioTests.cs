using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using BRITERIO;
using BRITERIO.DB;
using BRITERIO.WebService;
using Xunit;

namespace DownloadManager.Tests
{
    /// <summary>
    /// XLMAUClient's calls: the installed-version look-ups on the registry, and the update site's
    /// calls against the AUServer stand-in
    /// </summary>
    [Collection("stand-ins")]
    public class BriterioTests
    {
        /// <summary>
        /// The DownloadID that the catalog gives the newest update of StandIns.AUCode. The download
        /// behind it has the same bytes as Installer.exe, as DownloadSavesTheFileAndReportsProgress
        /// checks.
        /// </summary>
        private const string ProductDownloadID = "3c17df47-e91f-484b-8db0-1fdc96416748";

        /// <summary>
        /// xUnit creates a new instance for each test, so this call runs before every test.
        /// </summary>
        public BriterioTests(StandIns standIns)
        {
            standIns.StartAUServer();
        }

        /// <summary>
        /// Passing null lets a test check that CheckForUpdate fills DownLoadID from the server's
        /// answer.
        /// </summary>
        private static XLMAUClient Client(string downloadID = ProductDownloadID)
        {
            return new XLMAUClient { URL = "http://localhost:1767/XLMAUWebSite", DownLoadID = downloadID };
        }

        /// <summary>
        /// readlink writes the link target without a terminating zero and returns its length, or -1
        /// on error.
        /// </summary>
        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// The files this process holds open: the targets of the links in /proc/self/fd
        /// </summary>
        private static List<string> OpenFiles()
        {
            List<string> files = new List<string>();
            byte[] buffer = new byte[4096];
            // Each entry is a link named by a descriptor number, and its target is the open file's
            // path. A descriptor closed between listing and readlink gives -1 and is skipped by
            // the length check.
            foreach (string link in Directory.GetFiles("/proc/self/fd"))
            {
                int length = readlink(link, buffer, buffer.Length);
                if (length > 0)
                    files.Add(Encoding.UTF8.GetString(buffer, 0, length));
            }
            return files;
        }

        [Fact]
        public void InstalledVersionIsFoundByUpgradeCode()
        {
            StandIns.Install("6.9.1");
            try
            {
                XLMAUClient client = new XLMAUClient();
                Assert.Equal("6.9.1", client.GetStringVersionOnUpgradeCode(StandIns.AUCode));
                // The packed form is major << 24 | minor << 16 | build, so 6.9.1 gives 100663296 +
                // 589824 + 1 = 101253121.
                Assert.Equal((6 << 24) | (9 << 16) | 1, client.GetIntVersionOnUpgradeCode(StandIns.AUCode));
            }
            finally
            {
                // Runs in finally so that a failed assertion does not leave the version installed
                // for later tests.
                StandIns.Uninstall();
            }
        }

        [Fact]
        public void MissingUpgradeCodeHasNoVersion()
        {
            XLMAUClient client = new XLMAUClient();
            // A fresh GUID matches no installed product: the string look-up gives null and the
            // packed one gives 0.
            Assert.Null(client.GetStringVersionOnUpgradeCode(Guid.NewGuid().ToString()));
            Assert.Equal(0, client.GetIntVersionOnUpgradeCode(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void ReadParamsReadsTheAnswerIntoItsType()
        {
            ReturnCheckForUpdate answer = (ReturnCheckForUpdate)ISerialized.ReadParams(
                "<ReturnCheckForUpdate><DownloadID>abc</DownloadID></ReturnCheckForUpdate>", typeof(ReturnCheckForUpdate));

            Assert.Equal("abc", answer.DownloadID);
        }

        [Fact]
        public void DownloadSavesTheFileAndReportsProgress()
        {
            List<double> progress = new List<double>();
            XLMAUClient client = Client();
            client.OnDownLoadStatus += (message, percent) => progress.Add(percent);
            // With the trailing separator, the StartsWith check below accepts only a file inside
            // this folder, not one in a sibling such as au-download2.
            string folder = Path.Combine(Path.GetTempPath(), "au-download") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);

            client.Download(folder);

            Assert.StartsWith(folder, client.TempSetupFile);
            Assert.Equal(File.ReadAllBytes(Path.Combine(StandIns.Bin, "Installer.exe")), File.ReadAllBytes(client.TempSetupFile));
            // Progress is reported as a fraction and ends at 1, not 100.
            Assert.Equal(1d, progress.Last());

            XLMAUClient toTemp = Client();
            toTemp.Download();
            // Compared with the first client's DownLoadSize, so downloading to the default
            // temporary place must give the same length.
            Assert.Equal(client.DownLoadSize, new FileInfo(toTemp.TempSetupFile).Length);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CancelDuringDownloadEndsInDownloadCanceled(bool toFolder)
        {
            XLMAUClient client = Client();
            // Cancelling from the first status report stops the download while it is under way.
            client.OnDownLoadStatus += (message, percent) => client.CancelDownload();

            var error = Assert.Throws<XLMAUClient.DownloadException>(() =>
            {
                if (toFolder)
                    client.Download(Path.GetTempPath());
                else
                    client.Download();
            });

            Assert.Equal(XLMAUClient.DownloadException.DownloadExceptionTypes.DownloadCanceled, error.DownloadExceptionType);
            // The partly written setup file must be removed.
            Assert.False(File.Exists(client.TempSetupFile));
            // Closed as well as deleted: on Windows an open file could not be deleted
            Assert.DoesNotContain(OpenFiles(), file => file.StartsWith(client.TempSetupFile));
        }

        [Fact]
        public void UnknownDownloadIdEndsInDownloadException()
        {
            // AUServer answers 404 for an ID its catalog does not know, and the client reports
            // this as OtherUnknownException.
            XLMAUClient client = Client("no-such-id");
            var error = Assert.Throws<XLMAUClient.DownloadException>(() => client.Download());

            Assert.Equal(XLMAUClient.DownloadException.DownloadExceptionTypes.OtherUnknownException, error.DownloadExceptionType);
            // A failed download must also release the setup file.
            Assert.DoesNotContain(OpenFiles(), file => file.StartsWith(client.TempSetupFile));
        }

        [Fact]
        public void CheckForUpdateOffersOnlyANewerVersion()
        {
            XLMAUClient client = Client(null);
            // These are 101253121 and 101253122. AUServer offers a download only when the catalog
            // version packs strictly higher, so passing the newest version itself gives none.
            int older = (6 << 24) | (9 << 16) | 1, newest = (6 << 24) | (9 << 16) | 2;

            ReturnCheckForUpdate update = client.CheckForUpdate(StandIns.AUCode, "1033", older, "");
            Assert.True(update.DownloadAvailable);
            Assert.Equal(ProductDownloadID, client.DownLoadID);
            Assert.False(client.CheckForUpdate(StandIns.AUCode, "1033", newest, "").DownloadAvailable);

            // The optional offering limits the catalog entries to that offering: 2014.1 has no
            // newer update, but 2015.1 does.
            Assert.True(client.CheckForUpdate(StandIns.AUCode, "1033", older, "", "2015.1").DownloadAvailable);
            Assert.False(client.CheckForUpdate(StandIns.AUCode, "1033", older, "", "2014.1").DownloadAvailable);
        }

        [Fact]
        public void CheckForOfferingChangeNamesTheNewOffering()
        {
            // In the catalog, 2014.1 is replaced by 2015.1, and 2015.1 has no replacement.
            ReturnCheckForOfferingChange changed = Client().CheckForOfferingChange("2014.1");
            Assert.True(changed.OfferingChanged);
            Assert.Equal("2015.1", changed.NewOfferingVersionId);

            Assert.False(Client().CheckForOfferingChange("2015.1").OfferingChanged);
        }

        [Fact]
        public void BrandingInfoIsTheAccountsPackage()
        {
            // This must equal the XSMAccoundGUID attribute of the catalog's Branding entry.
            // PublishedDate is not set yet, so it does not match the catalog's date and the answer
            // is Success.
            DSCBrandingParams account = new DSCBrandingParams { XSMAccountGUID = "23e3a5ef-6e9b-47b6-b145-72eef211abba" };

            DSCPackageResult result = Client().GetLatestDSCBrandingInfo(account);
            Assert.Equal(DSCPackageResultType.Success, result.ResultType);
            Assert.Equal("Partner branding", result.DSCPackageInfo.PackageName);
            Assert.Equal(DSCProductType.XDA, result.DSCPackageInfo.ProductType);
            // The test page also requires the entry's XSMUrl to equal the URL passed in.
            Assert.Equal(DSCPackageResultType.Success, Client().GetLatestDSCBrandingInfoTestPage(account, "http://localhost:1767/XSM").ResultType);

            // This is the catalog's published date, so AUServer answers NoChange. A wrong service
            // URL still gives NotFound, because the account and URL filter runs before the date
            // comparison.
            account.PublishedDate = "2016-05-01";
            Assert.Equal(DSCPackageResultType.NoChange, Client().GetLatestDSCBrandingInfo(account).ResultType);
            Assert.Equal(DSCPackageResultType.NotFound, Client().GetLatestDSCBrandingInfoTestPage(account, "http://elsewhere.example/XSM").ResultType);
            account.XSMAccountGUID = Guid.NewGuid().ToString();
            Assert.Equal(DSCPackageResultType.NotFound, Client().GetLatestDSCBrandingInfo(account).ResultType);
        }

        [Fact]
        public void UpdateDownloadCounterCountsTheSitesDownload()
        {
            // A fresh site GUID keeps counts left in downloads.txt by earlier runs from changing
            // the expected 2.
            string site = Guid.NewGuid().ToString();

            Client().UpdateDownloadCounter(site);
            Client().UpdateDownloadCounter(site);

            // AUServer writes downloads.txt beside its catalog.
            string counter = Path.Combine(StandIns.Root, "stubs/AUServer/downloads.txt");
            Assert.Contains(site + " " + ProductDownloadID + " 2", File.ReadAllLines(counter));
        }
    }
}
