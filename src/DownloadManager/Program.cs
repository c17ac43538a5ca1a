namespace DownloadManager
{
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Starts the Download Manager
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// No switch shows DMMainForm, and /sqlce the same for a SQL CE installation. /silent,
        /// followed by the installer's arguments, downloads and installs without asking
        /// (DMDownloading). /dotnetshortcut updates the .NET shortcut tool of the installed product.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string mode = args.Length > 0 ? args[0].ToLower() : string.Empty;
            if (mode != "/silent" && mode != "/dotnetshortcut")
            {
                Application.Run(new DMMainForm(mode == "/sqlce"));
                return;
            }

            XmlDocument config = new XmlDocument();
            config.LoadXml(Properties.Resources.DMConfig);
            DMMiscellaneous misc = new DMMiscellaneous();
            misc.GetGlobalSettings(config.SelectSingleNode("/DownloadManagerConfig/AUCode").InnerText);

            if (mode == "/silent")
            {
                StringBuilder installerArgs = new StringBuilder(string.Join(" ", args, 1, args.Length - 1));
                Application.Run(new DMDownloading(installerArgs, misc));
            }
            else
            {
                Proxy proxy = new Proxy();
                misc.ProxySelection(ref proxy, config.SelectSingleNode("/DownloadManagerConfig/AUServerURL").InnerText);
                new DMManager().DownloadAndApplyDotnetVersionShortCut(misc.ProxyInfo, proxy, true, misc.SiteGUID, misc.Get_gs_DefaultLanguage_Number);
            }
        }
    }
}
