// Stand-in for the update web site (XLMAUWebSite): answers the site root, DownloadFile.aspx and the
// SOAP operations of XLMAUWebService.asmx that BRITERIO's XLMAUClient calls, from a catalog.
// Usage: AUServer.exe <catalog.xml> [site URL, http://localhost:1767/XLMAUWebSite by default]
// Paths in the catalog are relative to its folder; download counts go to downloads.txt beside it.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AUServer
{
    public static class Program
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace tns = "http://tempuri.org/";
        private static readonly object counterLock = new object();
        private static XElement catalog;
        private static string catalogFolder;
        private static string sitePath;

        public static void Main(string[] args)
        {
            catalogFolder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
            catalog = XElement.Load(args[0]);
            Uri site = new Uri(args.Length > 1 ? args[1] : "http://localhost:1767/XLMAUWebSite");
            sitePath = site.AbsolutePath.TrimEnd('/');

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(site.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            Console.WriteLine("AUServer listening on " + site);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                if (path.Equals(sitePath, StringComparison.OrdinalIgnoreCase))
                    Send(response, 200, "text/plain", Encoding.UTF8.GetBytes("XLMAUWebSite"));
                else if (path.Equals(sitePath + "/DownloadFile.aspx", StringComparison.OrdinalIgnoreCase))
                    SendDownload(response, context.Request.QueryString["DownLoadID"]);
                else if (path.Equals(sitePath + "/XLMAUWebService.asmx", StringComparison.OrdinalIgnoreCase) && context.Request.HttpMethod == "POST")
                    Send(response, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(Soap(XDocument.Load(context.Request.InputStream)).ToString()));
                else
                    Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                try { Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch { }
            }
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// A Download entry serves its File, or a zip made of the files its Zip attribute lists
        /// (separated by ';').
        /// </summary>
        private static void SendDownload(HttpListenerResponse response, string id)
        {
            XElement download = catalog.Elements("Download").FirstOrDefault(d => (string)d.Attribute("ID") == id);
            if (download == null)
            {
                Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("Unknown download id " + id));
                return;
            }
            if (download.Attribute("File") != null)
            {
                Send(response, 200, "application/octet-stream", File.ReadAllBytes(Path.Combine(catalogFolder, (string)download.Attribute("File"))));
                return;
            }
            using (MemoryStream zip = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                {
                    foreach (string file in ((string)download.Attribute("Zip")).Split(';'))
                    {
                        using (Stream entry = archive.CreateEntry(Path.GetFileName(file)).Open())
                        {
                            byte[] content = File.ReadAllBytes(Path.Combine(catalogFolder, file));
                            entry.Write(content, 0, content.Length);
                        }
                    }
                }
                Send(response, 200, "application/zip", zip.ToArray());
            }
        }

        private static XDocument Soap(XDocument request)
        {
            XElement call = request.Root.Element(soap + "Body").Elements().First();
            string operation = call.Name.LocalName;
            Func<string, string> arg = name => (string)call.Element(tns + name) ?? string.Empty;
            XElement result = new XElement(tns + (operation + "Result"));
            switch (operation)
            {
                case "checkForUpdate1":
                    result.Value = CheckForUpdate(arg("upgradeCode"), arg("languageID"), int.Parse(arg("version")), null);
                    break;
                case "checkForUpdate":
                    result.Value = CheckForUpdate(arg("upgradeCode"), arg("languageID"), int.Parse(arg("version")), arg("currentOfferingVersionId"));
                    break;
                case "CheckForOfferingChange":
                    result.Value = CheckForOfferingChange(arg("currentOfferingVersionId"));
                    break;
                case "GetLatestDSCBrandingInfo":
                    result.Add(Branding(call.Element(tns + "objDSCBrandingParams"), null));
                    break;
                case "GetLatestDSCBrandingInfoTestPage":
                    result.Add(Branding(call.Element(tns + "objDSCBrandingParams"), arg("serviceUrl")));
                    break;
                case "UpdateDownloadCounter":
                    CountDownload(arg("siteGuid"), arg("downloadID"));
                    result = null;
                    break;
                default:
                    throw new InvalidOperationException("Unknown operation " + operation);
            }
            return new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(tns + (operation + "Response"), result))));
        }

        /// <summary>
        /// The download id of the newest Update for the upgrade code and language (and offering,
        /// when one is asked for) if it is newer than the caller's version, else an empty one.
        /// Versions compare as Windows Installer packs them: major &lt;&lt; 24 | minor &lt;&lt; 16 | build.
        /// </summary>
        private static string CheckForUpdate(string upgradeCode, string languageID, int version, string offering)
        {
            XElement newest = catalog.Elements("Update")
                .Where(u => Guid.Parse((string)u.Attribute("UpgradeCode")) == Guid.Parse(upgradeCode)
                    && (string)u.Attribute("Language") == languageID
                    && (offering == null || (string)u.Attribute("Offering") == offering))
                .OrderByDescending(u => PackedVersion((string)u.Attribute("Version")))
                .FirstOrDefault();
            string downloadID = newest != null && PackedVersion((string)newest.Attribute("Version")) > version ? (string)newest.Attribute("DownloadID") : string.Empty;
            return new XElement("ReturnCheckForUpdate", new XElement("DownloadID", downloadID)).ToString();
        }

        private static int PackedVersion(string version)
        {
            int[] parts = version.Split('.').Select(int.Parse).ToArray();
            return (parts[0] << 24) | (parts[1] << 16) | parts[2];
        }

        private static string CheckForOfferingChange(string offering)
        {
            XElement known = catalog.Elements("Offering").FirstOrDefault(o => (string)o.Attribute("ID") == offering);
            string replacedBy = known == null ? null : (string)known.Attribute("ReplacedBy");
            return new XElement("ReturnCheckForOfferingChange",
                new XElement("OfferingChanged", replacedBy != null ? "true" : "false"),
                new XElement("NewOfferingVersionId", replacedBy)).ToString();
        }

        /// <summary>
        /// The Branding entry of the account: NotFound without one (or, for the test page, when its
        /// XSMUrl is not the service URL asked for), NoChange when the caller already has its
        /// published date, else Success with the package, whose attributes become its elements.
        /// </summary>
        private static XElement[] Branding(XElement parameters, string serviceUrl)
        {
            string account = (string)parameters.Element(tns + "XSMAccountGUID");
            XElement package = catalog.Elements("Branding").FirstOrDefault(b => (string)b.Attribute("XSMAccoundGUID") == account
                && (serviceUrl == null || (string)b.Attribute("XSMUrl") == serviceUrl));
            if (package == null)
                return new[] { new XElement(tns + "Message", "No branding package for account " + account), new XElement(tns + "ResultType", "NotFound") };
            if ((string)package.Attribute("PublishedDate") == (string)parameters.Element(tns + "PublishedDate"))
                return new[] { new XElement(tns + "Message", "Branding package unchanged"), new XElement(tns + "ResultType", "NoChange") };
            return new[]
            {
                new XElement(tns + "DSCPackageInfo", package.Attributes().Select(a => new XElement(tns + a.Name.LocalName, a.Value))),
                new XElement(tns + "DSCProductVersion", (string)package.Attribute("ProductVersion")),
                new XElement(tns + "Message", "Branding package " + (string)package.Attribute("PackageName")),
                new XElement(tns + "PackageID", (string)package.Attribute("PackageGUID")),
                new XElement(tns + "ResultType", "Success")
            };
        }

        /// <summary>
        /// downloads.txt holds a line "siteGuid downloadID count" for each pair counted.
        /// </summary>
        private static void CountDownload(string siteGuid, string downloadID)
        {
            lock (counterLock)
            {
                string counterFile = Path.Combine(catalogFolder, "downloads.txt");
                string key = siteGuid + " " + downloadID + " ";
                string[] lines = File.Exists(counterFile) ? File.ReadAllLines(counterFile) : new string[0];
                string line = lines.FirstOrDefault(l => l.StartsWith(key));
                int count = line == null ? 0 : int.Parse(line.Substring(key.Length));
                File.WriteAllLines(counterFile, lines.Where(l => l != line).Concat(new[] { key + (count + 1) }));
            }
        }
    }
}
