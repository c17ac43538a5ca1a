namespace DownloadManager
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using BRITERIO;
    using Obrefen.CWW.CWWLib;

    /// <summary>
    /// Holds the settings of the installed product, and chooses the culture to show and the proxy
    /// to reach the update server with
    /// </summary>
    public class DMMiscellaneous
    {
        /// <summary>
        /// The languages DMConstants names
        /// </summary>
        private static readonly string[] knownLanguages =
        {
            DMConstants.DEFAULT_LANGUAGE_ENGLISH, DMConstants.DEFAULT_LANGUAGE_SPANISH, DMConstants.DEFAULT_LANGUAGE_ITALIAN,
            DMConstants.DEFAULT_LANGUAGE_FRENCH, DMConstants.DEFAULT_LANGUAGE_GERMAN, DMConstants.DEFAULT_LANGUAGE_PORTUGUESE,
            DMConstants.DEFAULT_LANGUAGE_JAPANESE, DMConstants.DEFAULT_LANGUAGE_DUTCH, DMConstants.DEFAULT_LANGUAGE_RUSSIAN,
            DMConstants.DEFAULT_LANGUAGE_POLISH, DMConstants.DEFAULT_LANGUAGE_SimplifiedChinese, DMConstants.DEFAULT_LANGUAGE_TraditionalChinese,
            DMConstants.DEFAULT_LANGUAGE_Thai, DMConstants.DEFAULT_LANGUAGE_Korean
        };

        /// <summary>
        /// Passed by ref to Proxy.TestIEProxy, so it is a field
        /// </summary>
        private ProxyData proxyInfo = new ProxyData();

        /// <summary>
        /// The language the product's application settings selected, when they were read
        /// </summary>
        private string appSettingLanguage = null;

        public ProxyData ProxyInfo
        {
            get { return this.proxyInfo; }
            set { this.proxyInfo = value; }
        }

        /// <summary>
        /// True once the settings of an installed product were read
        /// </summary>
        public bool GotSettings { get; private set; }

        /// <summary>
        /// The version installed under the AU upgrade code; empty when none is
        /// </summary>
        public string GetVersionGS { get; private set; } = string.Empty;

        public string SiteGUID { get; private set; }

        public bool EnableCPC { get; private set; }

        public string Get_gs_DefaultLanguage_Number { get; private set; }

        public string GetUpdatePreference { get; private set; }

        public databaseTypes dbType { get; private set; }

        public string Server { get; private set; }

        public string Database { get; private set; }

        public string GetProductCode { get; private set; }

        public bool GetXDAToXDAPE { get; private set; }

        /// <summary>
        /// The DSC folder under the temp path, where the installer and xrs.val are put
        /// </summary>
        public string SetupDirectory
        {
            get { return Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER); }
        }

        /// <summary>
        /// The current UI culture's LCID when DMConstants names that language, else English
        /// </summary>
        public string GetCurrentCulture()
        {
            string lcid = CultureInfo.CurrentUICulture.LCID.ToString();
            return Array.IndexOf(knownLanguages, lcid) >= 0 ? lcid : DMConstants.DEFAULT_LANGUAGE_ENGLISH;
        }

        /// <summary>
        /// The given language when the localized strings have a section for it, else English
        /// </summary>
        public string GetCurrentCultureAc(string languageID)
        {
            XmlDocument localizationDoc = new XmlDocument();
            localizationDoc.LoadXml(DownloadManager.Properties.Resources.LocalizedStrings);
            if (localizationDoc.SelectSingleNode("/LocalizedString/Language" + languageID) != null)
                return languageID;
            return DMConstants.DEFAULT_LANGUAGE_ENGLISH;
        }

        /// <summary>
        /// The language the product's application settings selected, when one was read, else the given one
        /// </summary>
        public string GetAppSettingCulture(string languageID)
        {
            return string.IsNullOrEmpty(this.appSettingLanguage) ? languageID : this.appSettingLanguage;
        }

        /// <summary>
        /// Reads the settings from the product's service. When it does not answer nothing is
        /// installed to upgrade, and GotSettings stays false.
        /// </summary>
        public void GetGlobalSettings(string auCode)
        {
            IGlobalSettings globalSettings = new GlobalSettingsChannel().GetGlobalSettingsChannel();
            if (globalSettings != null)
                this.GetGlobalSettingsFromChannel(globalSettings, null, auCode);
            else
                DMEventLog.WriteEvent("No global settings: nothing installed to upgrade", EventLogEntryType.Information);
        }

        public void GetGlobalSettingsFromChannel(IGlobalSettings globalSettings, IApplicationSettings appSettings, string auCode)
        {
            this.GotSettings = true;
            this.GetVersionGS = new XLMAUClient().GetStringVersionOnUpgradeCode(auCode) ?? string.Empty;
            if (appSettings != null)
                this.appSettingLanguage = appSettings.as_SelectedLanguage;

            this.SiteGUID = globalSettings.gs_SiteGUID;
            this.EnableCPC = globalSettings.gs_EnableCPC;
            this.Get_gs_DefaultLanguage_Number = globalSettings.gs_DefaultLanguage_Number;
            this.GetUpdatePreference = globalSettings.gs_UpdatePreference;
            this.dbType = globalSettings.gs_databaseType;
            this.Server = globalSettings.gs_DatabaseServer;
            this.Database = globalSettings.gs_DatabaseName;
            this.GetProductCode = globalSettings.gs_ProductCode;
            this.GetXDAToXDAPE = globalSettings.gs_XDAToXDAPE;

            this.proxyInfo.HttpAddress = globalSettings.gs_proxyServerHttp;
            this.proxyInfo.iHttpport = globalSettings.gs_proxyPortHttp;
            this.proxyInfo.HttpsAddress = globalSettings.gs_proxyServerHttps;
            this.proxyInfo.iHttpsport = globalSettings.gs_proxyPortHttps;
            this.proxyInfo.Exceptions = globalSettings.gs_proxyBypass;
            this.proxyInfo.AuthenticationType = globalSettings.gs_proxyAuthModes;
            this.proxyInfo.UserName = globalSettings.gs_proxyUserName;
            this.proxyInfo.Domain = globalSettings.gs_proxyDomain;
            this.proxyInfo.Password = globalSettings.gs_proxyPassword;
            this.proxyInfo.Verifypassword = globalSettings.gs_proxyPassword;
        }

        /// <summary>
        /// Dotted versions compared number by number; an empty installed version is lower
        /// </summary>
        public bool IsHigherVersion(string version, string installedVersion)
        {
            return CompareVersions(version, installedVersion) > 0;
        }

        public bool IsSameVersion(string version, string installedVersion)
        {
            return CompareVersions(version, installedVersion) == 0;
        }

        private static int CompareVersions(string version, string installedVersion)
        {
            if (string.IsNullOrEmpty(installedVersion))
                return 1;
            string[] versionParts = version.Split('.');
            string[] installedParts = installedVersion.Split('.');
            for (int i = 0; i < Math.Max(versionParts.Length, installedParts.Length); i++)
            {
                int part = i < versionParts.Length ? int.Parse(versionParts[i]) : 0;
                int installedPart = i < installedParts.Length ? int.Parse(installedParts[i]) : 0;
                if (part != installedPart)
                    return part.CompareTo(installedPart);
            }
            return 0;
        }

        /// <summary>
        /// True when the update server answers directly (ProxyInfo.ValidProxy stays false, so the
        /// download goes direct), else through the system proxy, else through the proxy of the
        /// settings, which then replaces the given one. False when none answers.
        /// </summary>
        public bool ProxySelection(ref Proxy proxy, string url)
        {
            if (proxy.TestNonProxy(url))
                return true;

            // TestIEProxy writes the system proxy into the data it is given, so the settings'
            // values are kept apart until it has answered.
            ProxyData systemProxyInfo = new ProxyData();
            if (proxy.TestIEProxy(url, ref proxy, ref systemProxyInfo))
            {
                this.proxyInfo = systemProxyInfo;
                return true;
            }

            Proxy settingsProxy = new Proxy(url, (Proxy.AuthenticationType)this.proxyInfo.AuthenticationType, this.proxyInfo.Exceptions, this.proxyInfo.Domain,
                this.proxyInfo.iHttpport, this.proxyInfo.HttpAddress, this.proxyInfo.iHttpsport, this.proxyInfo.HttpsAddress, this.proxyInfo.Password, this.proxyInfo.UserName);
            Proxy.ProxyErrorResultProtocol errorProtocols;
            if (settingsProxy.TestProxySettings(out errorProtocols) == Proxy.ProxyResult.Ok)
            {
                proxy = settingsProxy;
                this.proxyInfo.ValidProxy = true;
                return true;
            }
            DMEventLog.WriteEvent("No proxy reaches " + url + " " + errorProtocols, EventLogEntryType.Warning);
            return false;
        }
    }
}
