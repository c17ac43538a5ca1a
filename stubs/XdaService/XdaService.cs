// Stand-in for the installed product's service (Xda.Service): serves its global and application
// settings over .NET Remoting TCP, at tcp://localhost:<port>/GlobalSettings and
// /ApplicationSettings, with the values of the settings file named on the command line.
// Usage: XdaService.exe <settings.xml> [port, 8765 by default]
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Xml.Serialization;
using Obrefen.CWW.CWWLib;

namespace XdaService
{
    public class GlobalSettings : MarshalByRefObject, IGlobalSettings
    {
        public string gs_SiteGUID { get; set; }
        public bool gs_EnableCPC { get; set; }
        public string gs_DefaultLanguage_Number { get; set; }
        public string gs_UpdatePreference { get; set; }
        public databaseTypes gs_databaseType { get; set; }
        public string gs_DatabaseServer { get; set; }
        public string gs_DatabaseName { get; set; }
        public string gs_ProductCode { get; set; }
        public bool gs_XDAToXDAPE { get; set; }
        public string gs_proxyServerHttp { get; set; }
        public int gs_proxyPortHttp { get; set; }
        public string gs_proxyServerHttps { get; set; }
        public int gs_proxyPortHttps { get; set; }
        public string gs_proxyBypass { get; set; }
        public int gs_proxyAuthModes { get; set; }
        public string gs_proxyUserName { get; set; }
        public string gs_proxyDomain { get; set; }
        public string gs_proxyPassword { get; set; }

        public override object InitializeLifetimeService() { return null; }
    }

    public class ApplicationSettings : MarshalByRefObject, IApplicationSettings
    {
        public string as_SelectedLanguage { get; set; }

        public override object InitializeLifetimeService() { return null; }
    }

    public class XdaSettings
    {
        public GlobalSettings GlobalSettings = new GlobalSettings();
        public ApplicationSettings ApplicationSettings = new ApplicationSettings();
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            XdaSettings settings;
            using (StreamReader reader = new StreamReader(args[0]))
                settings = (XdaSettings)new XmlSerializer(typeof(XdaSettings)).Deserialize(reader);

            Hashtable properties = new Hashtable();
            properties["port"] = args.Length > 1 ? int.Parse(args[1]) : 8765;
            properties["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, null), false);
            RemotingServices.Marshal(settings.GlobalSettings, "GlobalSettings");
            RemotingServices.Marshal(settings.ApplicationSettings, "ApplicationSettings");
            Console.WriteLine("XdaService listening on port " + properties["port"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
