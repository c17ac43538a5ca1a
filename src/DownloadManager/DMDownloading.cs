/*
 * Shows a progress window that, once on screen, resolves a proxy for the update server on a
 * background worker and then either downloads and installs the product or exits. The constructor
 * loads the embedded configuration XML and the localized strings. The Shown handler derives the
 * server URL and starts the worker, unless global settings were not obtained. The completion
 * handler runs on the UI thread: if automatic proxy selection failed it asks the user through
 * ProxyForm, then takes the patch path or the download-and-install path. Every branch of the
 * completion handler ends in Application.Exit, and the handlers share doc, misc, proxy, proxyWork
 * and auServerURL.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;
using System.ComponentModel;
using System.Security.Principal;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using Microsoft.Win32;
using DownloadManager.Properties;

namespace DownloadManager
{
    //
    //Summary:
    //      The Download Manages its tracking one form 
    //Class name:
    //      DMDownloading
    //

    public partial class DMDownloading : Form
    {

        private static string ppaProductID = "742b56be-00fd-dd11-8371-001422755dc2";
        /// <summary>
        /// Compared case-insensitively with the AUCode value from the configuration to set the
        /// uninstall flag passed to LaunchInstaller.
        /// </summary>
        private static string ppaUpgradeID = "70e2812c-0d87-4fa5-b9c3-da5f27ded95e";

        private XmlDocument doc = new XmlDocument();
        private DMManager downloadManager = new DMManager();
        private Hashtable localizedStrings = new Hashtable();
        private StringBuilder args = new StringBuilder();
        private DMMiscellaneous misc = new DMMiscellaneous();
        private BackgroundWorker DMDownloadingProxyWorker = new BackgroundWorker();
        private string currentLanguage = string.Empty;
        /// <summary>
        /// Written by the worker in DownloadingProxyWorker and read in the completion handler,
        /// which the BackgroundWorker raises only after DoWork has returned.
        /// </summary>
        private bool proxyWork = false;
        private string auServerURL = string.Empty;
        private Proxy proxy = new Proxy();

        /// <summary>
        /// Any exception during setup is written to the event log and not rethrown, so construction
        /// still returns a form.
        /// </summary>
        public DMDownloading(StringBuilder dmArgs, DMMiscellaneous miscParam)
        {
            try
            {
                this.TopMost = true;
                this.Focus();
                this.BringToFront();
                this.TopMost = false;
                this.ControlBox = false;
                this.ControlBox = false;

                this.args = dmArgs;
                // The configuration must be loaded before SetLocalizationUI, which reads
                // VersionNumber and ProductName from it.
                this.doc.LoadXml(Properties.Resources.DMConfig);
                this.misc = miscParam;

                // Controls must exist before SetLocalizationUI assigns their text.
                this.InitializeComponent();
                this.currentLanguage = this.misc.GetCurrentCultureAc(this.misc.GetCurrentCulture());
                this.SetLocalizationUI(this.currentLanguage);

                this.DMDownloadingProxyWorker.DoWork += new DoWorkEventHandler(this.DownloadingProxyWorker);
                this.DMDownloadingProxyWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.DownloadingProxyWorker_RunWorkerCompleted);
                this.DMDownloadingProxyWorker.WorkerReportsProgress = true;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("DMDownloading->Mainform exception " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Picks the child element named "Language" plus the id, e.g. id "3" selects
        /// /LocalizedString/Language3. That node and every key read below must exist for this
        /// method to complete.
        /// </summary>
        private void SetLocalizationUI(string languageID)
        {
            XmlDocument localizedStringDoc = new XmlDocument();
            localizedStringDoc.LoadXml(Properties.Resources.LocalizedStrings);
            XmlNode selectedLanguage = localizedStringDoc.SelectSingleNode("/LocalizedString/Language" + languageID);
            XmlNodeList elementList = selectedLanguage.ChildNodes;

            this.localizedStrings = new Hashtable();
            for (int index = 0; index < elementList.Count; index++)
            {
                // When an element name repeats, the first occurrence is kept.
                if (!this.localizedStrings.ContainsKey(elementList[index].Name))
                    this.localizedStrings.Add(elementList[index].Name, elementList[index].InnerText);
            }

            this.CancelDownloadButton.Text = this.localizedStrings["SDE_CANCEL"].ToString();

            // Starts with the connection-testing message; the completion handler replaces it once
            // a proxy is resolved.
            this.Downloading.Text = this.localizedStrings["SDE_TESTING_INTERNET_CONNECTION"].ToString();
            this.Copyright.Text = this.localizedStrings["SDE_COPYRIGHT_2009_OBREFEN"].ToString();
            XmlNode driverVersion = doc.SelectSingleNode("/DownloadManagerConfig/VersionNumber");
            VersionLabel.Text = this.localizedStrings["SDE_VERSION"].ToString() + " " + driverVersion.InnerText;

            XmlNode prodName = doc.SelectSingleNode("/DownloadManagerConfig/ProductName");
            this.Text = prodName.InnerText;
        }

        private void DMDownloading_Shown(object sender, EventArgs e)
        {
            this.Refresh();
            //--------------------------------------------------
            // Obtain the server URL
            auServerURL = doc.SelectSingleNode("/DownloadManagerConfig/AUServerURL").InnerText.ToUpper();
            // Uppercasing first makes both replacements case-insensitive. The trailing-slash form
            // is removed first, and the second call removes the segment when it ends the string.
            auServerURL = auServerURL.Replace("/XEROXAUTOUPDATE/", "");
            auServerURL = auServerURL.Replace("/XEROXAUTOUPDATE", "");

            // Without global settings the worker is never started and the application exits.
            if (!misc.GotSettings)
            {
                DMEventLog.WriteEvent("It was not possible to get Global Settings auupgradeCode ", EventLogEntryType.Error);
                Application.Exit();
            }
            else
            {
                this.DMDownloadingProxyWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and touches no controls; ProxySelection fills the proxy
        /// field by reference and returns whether a working proxy setup was found.
        /// </summary>
        private void DownloadingProxyWorker(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.proxyWork = misc.ProxySelection(ref this.proxy, auServerURL);
        }

        private void DownloadingProxyWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            //--------------------------------------------------
            // Show information
            DMEventLog.WriteEvent("TestProxyWorker completed proxyWork = " + proxyWork.ToString(), EventLogEntryType.Information);

            XmlNode prodName = doc.SelectSingleNode("/DownloadManagerConfig/ProductName");
            string prodNameStr = prodName.InnerText;
            XmlNode prodID = doc.SelectSingleNode("/DownloadManagerConfig/ProductID");
            string prodIDStr = prodID.InnerText;
            string AUUpgradeCode = doc.SelectSingleNode("/DownloadManagerConfig/AUCode").InnerText;



            if (!proxyWork)
            {
                // The dialog edits this copy; it is written back to misc afterwards, marked to
                // overwrite the stored setting, and its ValidProxy flag decides whether to
                // continue.
                ProxyData temp = misc.ProxyInfo;

                //--------------------------------------------------
                // Show GUI 
                ProxyForm dialogForm = new ProxyForm(this.currentLanguage, ref temp, auServerURL);
                dialogForm.ShowDialog();

                //--------------------------------------------------
                // Save the new proxy information obtained in class and overwrite just if is necessary
                this.misc.ProxyInfo = temp;
                this.misc.ProxyInfo.OverwriteSetting = true;
                this.proxyWork = this.misc.ProxyInfo.ValidProxy;


            }

            if (proxyWork == true)
            {
                // Cancel is enabled only here, so by the time it can be clicked downloadManager is
                // the instance bound to the progress bar.
                this.CancelDownloadButton.Enabled = true;
                this.downloadManager = new DMManager(this.progressBar, doc);
                this.Downloading.Text = localizedStrings["SDE_PLEASE_WAIT_WHILE15"].ToString();


                // Only for these two settings versions, and only when running as the SYSTEM
                // account, are patch files applied instead of launching the installer; the
                // application exits afterwards either way.
                if ((misc.GetVersionGS == "5.4.35" || misc.GetVersionGS == "5.4.47") && WindowsIdentity.GetCurrent().IsSystem)
                {
                    downloadManager.DownloadAndApplyPatchFiles(misc.ProxyInfo, this.proxy, true, misc.SiteGUID);
                    System.Windows.Forms.Application.Exit();
                }
                else
                {
                    if (downloadManager.DownloadFiles(misc.ProxyInfo, this.proxy, false, misc.SiteGUID))
                    {
                        // With ignoreCase true, String.Compare returns 0 on a match, which sets
                        // the uninstall flag.
                        int tempUpgradeID = String.Compare(AUUpgradeCode, DMDownloading.ppaUpgradeID, true);
                        bool isPPA_AUpg_Uninstall = (tempUpgradeID == 0) ? true : false;
                        downloadManager.LaunchInstaller(args, misc.Get_gs_DefaultLanguage_Number, isPPA_AUpg_Uninstall, misc.ProxyInfo, misc.EnableCPC);
                        Application.Exit();
                    }
                    else
                    {
                        // A failed download shows a localized message titled with the product name
                        // before exiting.
                        MessageBox.Show(localizedStrings["SDE_UNABLE_OBTAIN_NECESSARY"].ToString(), prodNameStr);
                        Application.Exit();
                    }
                }
            }
            else
            {
                // Reached when neither automatic selection nor the dialog yielded a valid proxy.
                DMEventLog.WriteEvent("Can not resolve proxy", EventLogEntryType.Warning);
                DialogResult error = MessageBox.Show(localizedStrings["SDE_COMMUNICATION_FAILURE"].ToString(), prodNameStr);
                Application.Exit();
            }

        }

        private void CancelDownloadButton_Click(object sender, EventArgs e)
        {
            // The download is cancelled before the exit, so the application does not quit with the
            // transfer still active.
            this.downloadManager.CancelDownload();
            Application.Exit();
        }

    }


}
