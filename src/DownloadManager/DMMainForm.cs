/*
 * Shows a language picker and drives the installer launch. Language strings and the package
 * settings come from XML embedded as resources. The constructor loads the settings document,
 * builds the controls, localizes them and fills the language list, in that order, because each
 * step reads what the one before it set up. If the metadata file marks a local installer, clicking
 * Install launches it at once. Otherwise the click compares the packaged version with the
 * installed one, builds the installer argument string in args and starts a background proxy test.
 * The test's completion handler downloads the files through DMManager and launches the installer
 * with args.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Obrefen.CWW.CWWLib;


namespace DownloadManager
{
    /// <summary>
    /// Thie class shows the main window of the Download for the Download Manager.
    /// It allows to configure how to download the media and which language pack to install
    /// </summary>
    public class DMMainForm : System.Windows.Forms.Form
    {
        #region Attributes/Settings

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button InstallButton;
        private System.Windows.Forms.Button CancelDownloadButton;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label Downloading;
        private System.Windows.Forms.PictureBox LogoPictureBox;
        /// <summary>
        /// Bound to LanguageDSC items, so SelectedValue is the language ID string used for
        /// localization and passed to the installer.
        /// </summary>
        private System.Windows.Forms.ListBox LanguageListBox;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Label CopyrightLabel;
        /// <summary>
        /// Occupies the same location and size as DownloadingPanel; SetControlsVisibility shows
        /// exactly one of the two.
        /// </summary>
        private Panel LanguagesPanel;
        private Label SelectLanguage;
        private Panel DownloadingPanel;


        /// <summary>
        /// Atribute that stores the instance of DMManager
        /// </summary>
        private DMManager downloadManager = new DMManager();

        /// <summary>
        /// Atributes used to parse the Download Manager configuration xml file
        /// </summary>        
        private XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Atribute used to store the install executable paramtres
        /// </summary>
        private StringBuilder args = new StringBuilder();

        /// <summary>
        /// Attribute that stores which is the current language of the user
        /// Default: English
        /// </summary>
        private string currentLanguage = DMConstants.DEFAULT_LANGUAGE_ENGLISH;

        /// <summary>
        /// Attribute that stores the Hashtable of the localized strings
        /// </summary>
        private System.Collections.Hashtable localizedStrings = new System.Collections.Hashtable();

        /// <summary>
        /// Atribute that stores the proxy infomation obtained using the methods of the Proxy class
        /// </summary>
        private Proxy proxy = new Proxy();

        /// <summary>
        /// Atribute that stores it is used to obtain which is the configurated culture as well as 
        /// the values of the proxy setting 
        /// </summary>
        private DMMiscellaneous misc = new DMMiscellaneous();

        /// <summary>
        /// Atribute that stores it the user has cancelled the download or not
        /// </summary>
        private bool IsDownloadCancel = false;

        /// <summary>
        /// Atribute that stores the AU server Url read from the Download Manager configuration
        /// </summary>
        private string auServerURL = string.Empty;

        /// <summary>
        /// Atribute that stores the worker used to check if the application can connect to the update server using the proxy settings
        /// </summary>
        private BackgroundWorker testProxyWorker = null;

        /// <summary>
        /// Atribute that stores the result of DMMainForm.testProxyWorker.DoWork
        /// </summary>
        private bool proxyWork = false;

        /// <summary>
        /// Atribute that will store if the version the Download Manager will install is higher than the one installed on the machine
        /// </summary>
        private bool higherVersion = false;
        /// <summary>
        /// Atribute that will store if the version installed on the machine is the same than the one the Download Manager will install
        /// </summary>
        private bool sameVersion = false;

        /// <summary>
        /// Atribute that stores if the SQL CE installation was chosen
        /// </summary>
        private Boolean IsSqlCEChosen = false;

        #endregion

        #region Methods

        /// <summary>
        /// Public constructor of the class DMMainForm.
        /// </summary>
        public DMMainForm(bool isSqlCEChosen):this()        
        {
            // The chained this() call runs the whole parameterless initialization before this flag
            // is stored. The flag is read only when InstallButton_Click finds no global settings,
            // where it adds XSQLCE_CHOSEN=true.
            IsSqlCEChosen = isSqlCEChosen;          
        }

        /// <summary>
        /// Public constructor of the class DMMainForm
        /// </summary>
        public DMMainForm()
        {
            // Any failure during setup is written to the event log and swallowed, so the form can
            // still appear with some controls unlocalized or the language list empty.
            try

            {
                // This workaround is to fix a bug in windosws where the initial modal dialog gets buried behind other 
                //The basic idea is to force the form into the foreground and then immediately take it back out of the foreground.
                TopMost = true;
                this.Focus();
                this.BringToFront();
                TopMost = false;

                // Hides the title-bar buttons, so the window can only be left through the Cancel
                // buttons or the exit paths in the handlers.
                ControlBox = false;

                //Get the current culture
                SetCurrentCulture();

                //The variable doc is the configuration of the Download Manager
                doc.LoadXml(DownloadManager.Properties.Resources.DMConfig);

                //Initialization of the form
                InitializeComponent();

                //Initialize the UI with the given language
                SetLocalizationUI(currentLanguage);

                //Load the language list
                SetLanguageList(currentLanguage);

                //Set the Product Name and the version number of the DM package
                SetPackageValues();

                //To check whether there is local installer provided or not
                bool status = GetDownloadFileLocalOrRemote();

                // The proxy-test worker is created only when no local installer is configured;
                // with a local installer, InstallButton_Click launches and exits before it would
                // start the worker.
                this.SetLauncher(status);
                
            }
            catch (Exception err)
            {
                //Write the Stack Trace of the Exception into the EventLog by using the DMEventLog.WriteEvent method
                DMEventLog.WriteEvent("Error initializing Download Manager mainform: " + err.ToString() + "\nStackTrace: " + err.StackTrace, System.Diagnostics.EventLogEntryType.Error);
            }

        }
        /// <summary>
        /// This method reads from the metadata file whether a local installer is provided
        /// </summary>
        private bool GetDownloadFileLocalOrRemote()
        {
            // Looks up the Field whose Key is Local_Installer and converts its Value to a bool.
            string metadata = string.Empty;
            string chargebackfile = string.Empty;
            bool returnResult = false;
            // The metadata file sits next to the executable; if it is absent the method returns
            // false, meaning download from the server.
            string filepath = Path.Combine(Application.StartupPath, "XDA_MetaData.xml");
            bool exists = File.Exists(filepath);

            if (!exists)
                return returnResult;

            var doc = new XmlDocument();
            doc.Load(filepath);

            XmlElement root = doc.DocumentElement;

            // Each Field element is expected to carry both Key and Value attributes.
            XmlNodeList nodeList = root.SelectNodes("/CommandLineInstall/AccountRegistration/Fields/Field");
            for (int i = 0; i < nodeList.Count; i++)
            {
                string key = nodeList[i].Attributes["Key"].Value;
                if (key == "Local_Installer")
                {
                    metadata = nodeList[i].Attributes["Value"].Value;
                    // The first Field with a matching key wins; later duplicates are ignored.
                    break;
                }
            }
            if (!string.IsNullOrEmpty(metadata))
            {
                // Convert.ToBoolean accepts True or False in any letter case; other text throws a
                // FormatException. An empty or missing value leaves the result false.
                returnResult = Convert.ToBoolean(metadata);
            }
            return returnResult;
        }

        /// <summary>
        /// Same lookup as GetDownloadFileLocalOrRemote, but for the Pre_ChargeBackCode key: false
        /// if the file or field is missing, otherwise the field's Value converted to a bool.
        /// </summary>
        public bool GetDownloadFileWithPreChargebackCode()
        {
            string metadata = string.Empty;
            string chargebackfile = string.Empty;
            bool returnResult = false;
            string filepath = Path.Combine(Application.StartupPath, "XDA_MetaData.xml");
            bool exists = File.Exists(filepath);

            if (!exists)
                return returnResult;

            var doc = new XmlDocument();
            doc.Load(filepath);

            XmlElement root = doc.DocumentElement;

            XmlNodeList nodeList = root.SelectNodes("/CommandLineInstall/AccountRegistration/Fields/Field");
            for (int i = 0; i < nodeList.Count; i++)
            {
                string key = nodeList[i].Attributes["Key"].Value;
                if (key == "Pre_ChargeBackCode")
                {
                    metadata = nodeList[i].Attributes["Value"].Value;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(metadata))
            {
                returnResult = Convert.ToBoolean(metadata);
            }
            return returnResult;
        }

        private void SetLauncher(bool localinstaller)
        {
             if (!localinstaller)
             {
                testProxyWorker = new BackgroundWorker();
                testProxyWorker.DoWork += TestProxyWorker;
                // RunWorkerAsync is called from the Install click handler on the UI thread, so
                // this completion handler also runs on the UI thread and may touch controls
                // directly.
                testProxyWorker.RunWorkerCompleted += testProxyWorker_RunWorkerCompleted;
                testProxyWorker.WorkerReportsProgress = true;
            }
        }

        /// <summary>
        /// Method that gets the current culture by using the method misc.GetCurrentCulture
        /// </summary>
        private void SetCurrentCulture()
        {
            // The returned ID is the starting point for both SetLocalizationUI and the list
            // selection in SetLanguageList.
            this.currentLanguage = misc.GetCurrentCulture();
        }

        /// <summary>
        /// Method that sets the window title to the product name
        /// </summary>
        private void SetPackageValues()
        {
            // If the ProductName node is missing, SelectSingleNode returns null and reading
            // InnerText throws; the constructor's catch then logs it.
            XmlNode productName = doc.SelectSingleNode("/DownloadManagerConfig/ProductName");
            this.Text = productName.InnerText;

        }

        /// <summary>
        /// Method that loads the configured languages into the language list and selects the given language.
        /// </summary>
        /// <param name="languageID">LCID Language Test for the selected langage</param>
        private void SetLanguageList(string languageID)
        {
            ArrayList llDSC = new ArrayList();

            XmlNodeList langNodes = doc.SelectNodes("/DownloadManagerConfig/Languages/Language");

            // Stays 0 when no configured ID matches, so the first listed language is selected by
            // default.
            int selectIndex = 0;

            for (int i = 0; i < langNodes.Count; i++)
            {
                XmlNode langNode = langNodes[i];
                llDSC.Add(new LanguageDSC(langNode.Attributes["ID"].Value, langNode.InnerText));
                // Exact, case-sensitive match. For example, with configured IDs A and B and
                // languageID B, selectIndex becomes 1.
                if (langNode.Attributes["ID"].Value.Equals(languageID))
                    selectIndex = i;

            }

            LanguageListBox.DataSource = llDSC;
            // These are LanguageDSC property names; the list shows LanguageName and returns
            // LanguageID as SelectedValue.
            LanguageListBox.DisplayMember = "LanguageName";
            LanguageListBox.ValueMember = "LanguageID";

            // Changing the selection can raise SelectedValueChanged, which calls SetLocalizationUI
            // again for the selected ID through LanguageListBox_SelectedValueChanged.
            LanguageListBox.SelectedIndex = selectIndex;
        }

        /// <summary>
        /// Method that gets the localized strings from the resource Localization and loads them into The Hashtable  and sets them to the User Interface
        /// </summary>
        /// <param name="languageID">LCID Language Test for the selected langage</param>
        private void SetLocalizationUI(string languageID)
        {
            // The ID passes through two misc mappings before the lookup; the final value must
            // match the suffix of an element name in the localization resource.
            languageID = misc.GetCurrentCultureAc(languageID);

            languageID = misc.GetAppSettingCulture(languageID);

            XmlDocument localizationDoc = new XmlDocument();
            localizationDoc.LoadXml(DownloadManager.Properties.Resources.LocalizedStrings);

            // The element name is "Language" followed by the ID; for an ID of 1033 the path is
            // /LocalizedString/Language1033. If no such element exists the node is null and the
            // next line throws.
            XmlNode localizationStrings = localizationDoc.SelectSingleNode("/LocalizedString/Language" + languageID);
            XmlNodeList localizationStringsList = localizationStrings.ChildNodes;

            // A fresh table on each call keeps strings from a previously chosen language from
            // lingering when the new language lacks a key.
            localizedStrings = new System.Collections.Hashtable();

            for (int i = 0; i < localizationStringsList.Count; i++)
            {
                // If the same element name appears twice, the first value is kept.
                if (!localizedStrings.ContainsKey(localizationStringsList[i].Name))
                    localizedStrings.Add(localizationStringsList[i].Name,
                                        localizationStringsList[i].InnerText);
            }


            // Every key read here must exist in the chosen language; a missing key makes ToString
            // run on null and throw. The controls must already exist, which is why the constructor
            // calls InitializeComponent first.
            InstallButton.Text = localizedStrings["SDE_INSTALL"].ToString();
            SelectLanguage.Text = localizedStrings["SDE_SELECT_LANGUAGE"].ToString();
            CancelDownloadButton.Text = localizedStrings["SDE_CANCEL"].ToString();
            CancelButton.Text = localizedStrings["SDE_CANCEL"].ToString();
            Downloading.Text = localizedStrings["SDE_TESTING_INTERNET_CONNECTION"].ToString();
            CopyrightLabel.Text = localizedStrings["SDE_COPYRIGHT_2009_OBREFEN"].ToString();

            // Reads doc, so the constructor must load the configuration before it calls this
            // method.
            XmlNode packageVersion = doc.SelectSingleNode("/DownloadManagerConfig/VersionNumber");
            VersionLabel.Text = localizedStrings["SDE_VERSION"].ToString() + " " + packageVersion.InnerText;
        }

        #region MethodsForm Events

        /// <summary>
        /// Wired to both Click and SelectedValueChanged, so re-clicking the current item also
        /// reloads the strings.
        /// </summary>
        private void LanguageListBox_SelectedValueChanged(object sender, System.EventArgs e)
        {
            SetLocalizationUI(LanguageListBox.SelectedValue.ToString());
        }

        /// <summary>
        /// true shows the language panel with Install; false shows the download panel with progress
        /// bar and label.
        /// </summary>
        private void SetControlsVisibility(bool value)
        {
            InstallButton.Visible = value;
            Downloading.Visible = !value;
            progressBar.Visible = !value;
            CancelDownloadButton.Visible = !value;
            // The cancel button stays disabled in both states; only the proxy completion handler
            // enables it, once a download actually starts.
            CancelDownloadButton.Enabled = false;
            DownloadingPanel.Visible = !value;
            LanguagesPanel.Visible = value;
            // Forces an immediate repaint, since the click handler keeps running synchronously on
            // the UI thread afterwards and would otherwise delay the panel switch.
            Refresh();
        }

        /// <summary>
        /// Either launches a local installer right away, or validates versions, builds args from
        /// the global settings and starts the proxy test that leads to the download.
        /// </summary>
        private void InstallButton_Click(object sender, System.EventArgs e)
        {
            if (GetDownloadFileLocalOrRemote())
            {
                DMEventLog.WriteEvent("Launch installer locally ", EventLogEntryType.Information);
                // Produces /v"XMLLocation=\"<SetupDirectory>\xrs.val\"", for example
                // /v"XMLLocation=\"C:\Setup\xrs.val\"".
                args.Append("/v\"XMLLocation=\\\"");
                args.Append(misc.SetupDirectory);
                args.Append("\\xrs.val");
                args.Append("\\\"\"");
                downloadManager.LaunchInstaller(args, LanguageListBox.SelectedValue.ToString(), false, misc.ProxyInfo, misc.EnableCPC);
                 
                // Exits straight after launching; no version check or download runs on this path.
                Application.Exit();
                return;
            }

            // Switches to the download panel before the slow settings lookup below.
            SetControlsVisibility(false);

            XmlDocument DMConfigDoc = new XmlDocument();
            DMConfigDoc.LoadXml(DownloadManager.Properties.Resources.DMConfig);

            auServerURL = DMConfigDoc.SelectSingleNode("/DownloadManagerConfig/AUServerURL").InnerText.ToUpper();
            auServerURL = auServerURL.Replace("/XEROXAUTOUPDATE/", "");
            auServerURL = auServerURL.Replace("/XEROXAUTOUPDATE", "");

            string version = DMConfigDoc.SelectSingleNode("/DownloadManagerConfig/VersionNumber").InnerText;
            string auCode = DMConfigDoc.SelectSingleNode("/DownloadManagerConfig/AUCode").InnerText;
            string currentProductCode = DMConfigDoc.SelectSingleNode("/DownloadManagerConfig/DSCProductCode").InnerText;
            string[] xDAVersion = version.Split('.');
            bool versionTest = false;
            // True for major > 6, or major 6 with minor >= 9: 6.9.1 and 7.0 give true, 6.8 gives
            // false. A non-numeric part throws. The minor part is only read when the major is 6.
            versionTest = Convert.ToInt32(xDAVersion[0]) > 6 || (Convert.ToInt32(xDAVersion[0]) == 6 && Convert.ToInt32(xDAVersion[1]) >= 9) ? true : false;
                      
            // Restores the testing text, because after a cancelled download the label still shows
            // the download message.
            Downloading.Text = localizedStrings["SDE_TESTING_INTERNET_CONNECTION"].ToString();

            XmlNode productName = DMConfigDoc.SelectSingleNode("/DownloadManagerConfig/ProductName");
            string PrName = productName.InnerText;

            GlobalSettingsChannel gsChannel = new GlobalSettingsChannel();
            // Settings come from the running service when its application settings carry a
            // selected language; otherwise, or if the channel calls throw,
            // misc.GetGlobalSettings(auCode) is used instead.
            if (gsChannel.DoServiceExistAndRunning(DMConstants.SERVICENAME))
            {
                try
                {
                    // Get Application Data
                    IApplicationSettings appSettingIncoming = gsChannel.GetApplicationSettingsChannel();

                    if ((appSettingIncoming != null) && (appSettingIncoming.as_SelectedLanguage != null) && (appSettingIncoming.as_SelectedLanguage.Length > 0))
                    {
                        // Get Global Settings                   
                        IGlobalSettings globalSettings = gsChannel.GetGlobalSettingsChannel();

						misc.GetGlobalSettingsFromChannel(globalSettings, appSettingIncoming, auCode);
                    }
                    else
                    {
						misc.GetGlobalSettings(auCode);
                    }
                }
                catch (Exception tex)
                {
                    // Logged only as information, because the fallback below continues normally.
                    DMEventLog.WriteEvent("An error occured while fetching iApplicationSettings.as_SelectedLanguage, as XDA is older version which dosent supports the same  " + tex.Message, System.Diagnostics.EventLogEntryType.Information);
					misc.GetGlobalSettings(auCode);
                }
            }
            else
            {
                misc.GetGlobalSettings(auCode);
            }

            string installedVersion = misc.GetVersionGS;

            // Both flags are kept in fields; the completion handler checks them again before it
            // downloads.
            higherVersion = misc.IsHigherVersion(version, installedVersion);
            sameVersion = misc.IsSameVersion(version, installedVersion);

            // Equality is checked before higherVersion, so equal versions get the
            // already-installed message rather than the newer-version one.
            if (sameVersion)
            {
                MessageBox.Show(localizedStrings["SDE_VERSION_PRODUCT_ALREADY"].ToString(), PrName);
                Application.Exit();
                return;
            }

            if (!higherVersion)
            {
                MessageBox.Show(localizedStrings["SDE_NEWER_VERSION_PRODUCT"].ToString(), PrName);
                Application.Exit();
                return;
            }
            // Starts args from scratch, so a retry after a cancelled download does not append a
            // second copy of every property.
            args = new System.Text.StringBuilder();
            DMEventLog.WriteEvent("Value for misc.GotSettings" + misc.GotSettings.ToString(), System.Diagnostics.EventLogEntryType.Information);
            if (misc.GotSettings)
            {
                bool silentMode = false;

                if (!string.IsNullOrEmpty(misc.GetUpdatePreference))
                {
                    DMEventLog.WriteEvent("GetUpdatePreference reports " + misc.GetUpdatePreference, System.Diagnostics.EventLogEntryType.Information);
                    DMConstants.DMMode updateMode = DMConstants.DMMode.NoSilent;
                    try
                    {
                        // A value that does not parse keeps NoSilent. Any integer casts without
                        // error, but only Silent and FreshInstall switch silent mode on.
                        updateMode = (DMConstants.DMMode)int.Parse(misc.GetUpdatePreference);
                    }
                    catch
                    {
                    }

                    if (updateMode == DMConstants.DMMode.Silent || updateMode == DMConstants.DMMode.FreshInstall)
                        silentMode = true;
                }

                if (versionTest)
                {

                    if (silentMode)
                    {
                        DMEventLog.WriteEvent("Silent mode 6.9or higher", System.Diagnostics.EventLogEntryType.Information);
                        
                        // Opens the quoted /v block that the XMLLocation append further down
                        // closes; silent mode gives /v"/S LAUNCH_APP=true.
                        args.Append("/v\"/S ");
                        args.Append("LAUNCH_APP=true");
                        DMEventLog.WriteEvent("XDAPE to XDAPE upgrade 6.9 or higher", System.Diagnostics.EventLogEntryType.Information);
                    }
                    else
                    {
                        DMEventLog.WriteEvent("Non-Silent mode 6.9 or higher", System.Diagnostics.EventLogEntryType.Information);                      
                        args.Append("/v\"");  
                        args.Append("LAUNCH_APP=true");
                    }

                    // For a SQL database the server and database properties are added. For
                    // example, in non-silent mode with server srv and database db this yields
                    // /v"LAUNCH_APP=true /S XSQL_SERVER_NAME=srv XSQL_SELECTED_DB_NAME=db.
                    if (misc.dbType == databaseTypes.sql)
                    {
                        if (args.ToString().Contains("UPGRADE_SILENT_MODE=System"))
                        {
                            
                            string argsDBSql = "/S XSQL_SERVER_NAME=" + misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database;
                            args.Replace("UPGRADE_SILENT_MODE=System", argsDBSql);
                            DMEventLog.WriteEvent("XDAPE  to XDAPE upgrade 6.9 or higher - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }
                        else if (args.ToString().Contains("UPGRADE_SILENT_MODE=Normal"))
                        {
                            
                            string argsDBSql = "XSQL_SERVER_NAME=" + misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database;
                            args.Replace("UPGRADE_SILENT_MODE=Normal", argsDBSql);
                            DMEventLog.WriteEvent("XDAPE  to XDAPE upgrade 6.9 or higher - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }
                        else
                        {
                            string argsDBSql = " /S XSQL_SERVER_NAME=" +  misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database;
                            args.Append(argsDBSql);
                            DMEventLog.WriteEvent("XDAPE  to XDAPE upgrade 6.9 or higher - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }
                    }
                }
                else
                {
                    if (silentMode)
                    {
                        DMEventLog.WriteEvent("Silent mode", System.Diagnostics.EventLogEntryType.Information);
                        // A silent fresh install is chosen when the packaged product code equals
                        // the first fixed GUID and either the installed code equals the second or
                        // misc.GetXDAToXDAPE is true. The installed code is parsed only when the
                        // first comparison holds, and it must be a valid GUID string.
                        if (Guid.Equals(new Guid(currentProductCode), new Guid("8e663e90-7132-416f-be24-2e36dbfdee3c")) && (Guid.Equals(new Guid(misc.GetProductCode), new Guid("7066123c-8ad6-4b37-adba-78ae8526c318")) || misc.GetXDAToXDAPE))
                        {
                            args.Append("/v\"SILENT_FRESH_INSTALL=true");
                            args.Append(" LAUNCH_APP=true");
                            DMEventLog.WriteEvent("PPA/XDA to XDAPE upgrade", System.Diagnostics.EventLogEntryType.Information);
                        }
                        else
                        {
                            args.Append("/v\"UPGRADE_SILENT_MODE=System");
                            args.Append(" LAUNCH_APP=true");
                            DMEventLog.WriteEvent("XDAPE to XDAPE upgrade", System.Diagnostics.EventLogEntryType.Information);
                        }

                    }
                    else
                    {
                        DMEventLog.WriteEvent("Non-Silent mode", System.Diagnostics.EventLogEntryType.Information);
                        args.Append("/v\"UPGRADE_SILENT_MODE=Normal");                   
                        args.Append(" LAUNCH_APP=true");
                    }

                    // Each replacement keeps its marker text and inserts the SQL properties after
                    // it, so the three checks can run in sequence. Only the one marker written
                    // above is present, so one replacement applies.
                    if (misc.dbType == databaseTypes.sql)
                    {
                        if (args.ToString().Contains("SILENT_FRESH_INSTALL=true"))
                        {
                            string argsDBSql = "SILENT_FRESH_INSTALL=true XSQL_SERVER_NAME="
                                                + misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database + " XSQLCE_CHOSEN=false";
                            args.Replace("SILENT_FRESH_INSTALL=true", argsDBSql);
                            DMEventLog.WriteEvent("PPA/XDA  to XDAPE upgrade - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }
                        if (args.ToString().Contains("UPGRADE_SILENT_MODE=System"))
                        {
                            string argsDBSql = "UPGRADE_SILENT_MODE=System IGNORE_PREVIOUS_VALUES=true " +
                                                " XSQL_SERVER_NAME=" + misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database + " XSQLCE_CHOSEN=false";
                            args.Replace("UPGRADE_SILENT_MODE=System", argsDBSql);
                            DMEventLog.WriteEvent("XDAPE  to XDAPE upgrade - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }
                        if (args.ToString().Contains("UPGRADE_SILENT_MODE=Normal"))
                        {
                            string argsDBSql = "UPGRADE_SILENT_MODE=Normal IGNORE_PREVIOUS_VALUES=true " +
                                                " XSQL_SERVER_NAME=" + misc.Server + " XSQL_SELECTED_DB_NAME=" + misc.Database +" XSQLCE_CHOSEN=false";
                            // For example, UPGRADE_SILENT_MODE=Normal becomes
                            // UPGRADE_SILENT_MODE=Normal IGNORE_PREVIOUS_VALUES=true
                            // XSQL_SERVER_NAME=srv XSQL_SELECTED_DB_NAME=db XSQLCE_CHOSEN=false.
                            args.Replace("UPGRADE_SILENT_MODE=Normal", argsDBSql);
                            DMEventLog.WriteEvent("XDAPE  to XDAPE upgrade - Sql base", System.Diagnostics.EventLogEntryType.Information);
                        }

                    }
                }

                // Closes the /v quote opened above, giving for instance
                // /v"UPGRADE_SILENT_MODE=Normal LAUNCH_APP=true XMLLocation=\"C:\Setup\xrs.val\"".
                args.Append(" XMLLocation=\\\"");
                args.Append(misc.SetupDirectory);
                args.Append("\\xrs.val");
                args.Append("\\\"\"");
            }
            else
            {
                // Without global settings, args carries only the XML location, plus the SQL CE
                // flag when the constructor received true.
                DMEventLog.WriteEvent("misc.GotSettings NO", System.Diagnostics.EventLogEntryType.Information);
                args.Append("/v\"XMLLocation=\\\"");
                args.Append(misc.SetupDirectory);
                args.Append("\\xrs.val");
                args.Append("\\\"\"");
                if (IsSqlCEChosen)
                {
                    DMEventLog.WriteEvent("SQLCE installation Detected", System.Diagnostics.EventLogEntryType.Information);
                    args.Append(" XSQLCE_CHOSEN=true");
                }
            }

            // The proxy test runs off the UI thread and this handler returns. The download starts
            // in testProxyWorker_RunWorkerCompleted, after auServerURL and args have been set
            // here.
            testProxyWorker.RunWorkerAsync();
       
        }

        private void TestProxyWorker(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a worker thread; proxyWork and the ref-updated proxy are read by the
            // completion handler only after this method returns.
            proxyWork = misc.ProxySelection(ref proxy, auServerURL);
        }

        private void testProxyWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            DMEventLog.WriteEvent("TestProxyWorker completed proxyWork = " + proxyWork.ToString(), System.Diagnostics.EventLogEntryType.Information);

            XmlNode productName = doc.SelectSingleNode("/DownloadManagerConfig/ProductName");
            string PrName = productName.InnerText;

            if (!proxyWork)
            {
                //Launch the proxy configuration Window
                ProxyData proxyInfo = misc.ProxyInfo;
                // Modal dialog that edits proxyInfo through ref; its result replaces
                // misc.ProxyInfo and decides whether the download proceeds.
                ProxyForm dmProxyForm = new ProxyForm(LanguageListBox.SelectedValue.ToString(), ref proxyInfo, auServerURL);
                dmProxyForm.ShowDialog();

                this.misc.ProxyInfo = proxyInfo;
                // Marks the user-entered proxy settings to be written over the stored ones. Their
                // validity then replaces the failed test result.
                this.misc.ProxyInfo.OverwriteSetting = true;
                this.proxyWork = this.misc.ProxyInfo.ValidProxy;
            }

            // The version flags repeat the click handler's checks, which already exited otherwise,
            // so in practice proxyWork decides here.
            if (proxyWork && !sameVersion && higherVersion)
            {
                Refresh();
                CancelDownloadButton.Enabled = true;
                Downloading.Visible = true;
                // Replaces the parameterless instance with one bound to the progress bar and
                // configuration; CancelDownloadButton_Click cancels through this same field.
                downloadManager = new DMManager(progressBar, doc);

                #region Download Process

                //The user can download the language pack he selects. For example, if his culture is not available
                Downloading.Text = localizedStrings["SDE_PLEASE_WAIT_WHILE15"].ToString();

                // A cancel of an earlier download no longer counts for this one.
                IsDownloadCancel = false;
                // A false result covers both failure and user cancellation; IsDownloadCancel, set
                // by the cancel handler, tells them apart below.
                bool check = downloadManager.DownloadFiles(misc.ProxyInfo, proxy, false, misc.SiteGUID);

                if (check)
                {
                    downloadManager.LaunchInstaller(args, LanguageListBox.SelectedValue.ToString(), false, misc.ProxyInfo, misc.EnableCPC);
                    Application.Exit();
                }
                else
                {
                    // After a cancel the form stays open on the language panel, which the cancel
                    // handler restored, so the user can click Install again.
                    if (!IsDownloadCancel)
                    {
                        MessageBox.Show(localizedStrings["SDE_UNABLE_OBTAIN_NECESSARY"].ToString(), PrName);
                        Application.Exit();
                    }
                    else
                    {
                        DMEventLog.WriteEvent("User cancel Downloading", EventLogEntryType.Warning);
                    }
                }

                #endregion
            }
            else
            {
                // Reached when the proxy is still not usable after the dialog; the application
                // exits.
                string communicationFailureMessage = localizedStrings["SDE_COMMUNICATION_FAILURE"].ToString();

                DMEventLog.WriteEvent("DMMainForm Communication Failure", System.Diagnostics.EventLogEntryType.Warning);
                MessageBox.Show(communicationFailureMessage, PrName);

                Application.Exit();
                return;
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void CancelDownloadButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Set before CancelDownload, so that the false result from DownloadFiles is
                // treated as a user cancel rather than a failure.
                IsDownloadCancel = true;
                downloadManager.CancelDownload();
                // Resets the bar and switches back to language selection; an exception here is
                // logged as a warning and the form is left as it is.
                progressBar.Value = 0;
                SetControlsVisibility(true);
            }
            catch (Exception err)
            {
                DMEventLog.WriteEvent("Download Canceled" + err.ToString() + "\nStackTrace: " + err.StackTrace, System.Diagnostics.EventLogEntryType.Warning);
            }

        }

        #endregion
        #region Disposal Method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion
        #region Designer Method
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMMainForm));
            this.InstallButton = new System.Windows.Forms.Button();
            this.CancelDownloadButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.Downloading = new System.Windows.Forms.Label();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.LanguageListBox = new System.Windows.Forms.ListBox();
            this.CancelButton = new System.Windows.Forms.Button();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.CopyrightLabel = new System.Windows.Forms.Label();
            this.LanguagesPanel = new System.Windows.Forms.Panel();
            this.SelectLanguage = new System.Windows.Forms.Label();
            this.DownloadingPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.LanguagesPanel.SuspendLayout();
            this.DownloadingPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // InstallButton
            // 
            this.InstallButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.InstallButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.InstallButton.Location = new System.Drawing.Point(361, 180);
            this.InstallButton.Name = "InstallButton";
            this.InstallButton.Size = new System.Drawing.Size(85, 23);
            this.InstallButton.TabIndex = 6;
            this.InstallButton.Text = "InstallButton";
            this.InstallButton.UseVisualStyleBackColor = true;
            this.InstallButton.Click += new System.EventHandler(this.InstallButton_Click);
            // 
            // CancelDownloadButton
            // 
            this.CancelDownloadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelDownloadButton.Location = new System.Drawing.Point(460, 170);
            this.CancelDownloadButton.Name = "CancelDownloadButton";
            this.CancelDownloadButton.Size = new System.Drawing.Size(75, 23);
            this.CancelDownloadButton.TabIndex = 7;
            this.CancelDownloadButton.Text = "CancelButton";
            this.CancelDownloadButton.UseVisualStyleBackColor = true;
            this.CancelDownloadButton.Visible = false;
            this.CancelDownloadButton.Click += new System.EventHandler(this.CancelDownloadButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.progressBar.Location = new System.Drawing.Point(28, 81);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(507, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 8;
            this.progressBar.Visible = false;
            // 
            // Downloading
            // 
            this.Downloading.Location = new System.Drawing.Point(25, 123);
            this.Downloading.Name = "Downloading";
            this.Downloading.Size = new System.Drawing.Size(510, 13);
            this.Downloading.TabIndex = 9;
            this.Downloading.Text = "Downloading....";
            this.Downloading.Visible = false;
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.LogoPictureBox.Image = global::DownloadManager.Properties.Resources.logo;
            this.LogoPictureBox.Location = new System.Drawing.Point(25, 10);
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.Size = new System.Drawing.Size(527, 60);
            this.LogoPictureBox.TabIndex = 14;
            this.LogoPictureBox.TabStop = false;
            // 
            // LanguageListBox
            // 
            this.LanguageListBox.BackColor = System.Drawing.SystemColors.Window;
            this.LanguageListBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LanguageListBox.FormattingEnabled = true;
            this.LanguageListBox.Location = new System.Drawing.Point(25, 43);
            this.LanguageListBox.Name = "LanguageListBox";
            this.LanguageListBox.Size = new System.Drawing.Size(525, 121);
            this.LanguageListBox.TabIndex = 15;
            this.LanguageListBox.Click += new System.EventHandler(this.LanguageListBox_SelectedValueChanged);
            this.LanguageListBox.SelectedValueChanged += new System.EventHandler(this.LanguageListBox_SelectedValueChanged);
            // 
            // CancelButton
            // 
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelButton.Location = new System.Drawing.Point(467, 180);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(85, 23);
            this.CancelButton.TabIndex = 16;
            this.CancelButton.Text = "Cancelssssssssssssss";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(25, 327);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(130, 13);
            this.VersionLabel.TabIndex = 18;
            this.VersionLabel.Text = "Version 88.88.88";
            // 
            // CopyrightLabel
            // 
            this.CopyrightLabel.Location = new System.Drawing.Point(161, 327);
            this.CopyrightLabel.Name = "CopyrightLabel";
            this.CopyrightLabel.Size = new System.Drawing.Size(389, 13);
            this.CopyrightLabel.TabIndex = 19;
            this.CopyrightLabel.Text = "Copyright © 2009  Obrefen Corporation. All rights reserved.";
            this.CopyrightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LanguagesPanel
            // 
            this.LanguagesPanel.BackColor = System.Drawing.SystemColors.Window;
            this.LanguagesPanel.Controls.Add(this.LanguageListBox);
            this.LanguagesPanel.Controls.Add(this.CancelButton);
            this.LanguagesPanel.Controls.Add(this.InstallButton);
            this.LanguagesPanel.Controls.Add(this.SelectLanguage);
            this.LanguagesPanel.Location = new System.Drawing.Point(0, 80);
            this.LanguagesPanel.Name = "LanguagesPanel";
            this.LanguagesPanel.Size = new System.Drawing.Size(575, 220);
            this.LanguagesPanel.TabIndex = 20;
            // 
            // SelectLanguage
            // 
            this.SelectLanguage.AutoSize = true;
            this.SelectLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelectLanguage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(133)))), ((int)(((byte)(204)))));
            this.SelectLanguage.Location = new System.Drawing.Point(24, 19);
            this.SelectLanguage.Name = "SelectLanguage";
            this.SelectLanguage.Size = new System.Drawing.Size(96, 13);
            this.SelectLanguage.TabIndex = 1;
            this.SelectLanguage.Text = "LanguajesLabel";
            // 
            // DownloadingPanel
            // 
            this.DownloadingPanel.BackColor = System.Drawing.SystemColors.Window;
            this.DownloadingPanel.Controls.Add(this.progressBar);
            this.DownloadingPanel.Controls.Add(this.Downloading);
            this.DownloadingPanel.Controls.Add(this.CancelDownloadButton);
            this.DownloadingPanel.Location = new System.Drawing.Point(0, 80);
            this.DownloadingPanel.Name = "DownloadingPanel";
            this.DownloadingPanel.Size = new System.Drawing.Size(575, 220);
            this.DownloadingPanel.TabIndex = 21;
            this.DownloadingPanel.Visible = false;
            // 
            // DMMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(571, 363);
            this.Controls.Add(this.CopyrightLabel);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.LogoPictureBox);
            this.Controls.Add(this.LanguagesPanel);
            this.Controls.Add(this.DownloadingPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DMMainForm";
            this.Text = "DSC Download Manager";
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            this.LanguagesPanel.ResumeLayout(false);
            this.LanguagesPanel.PerformLayout();
            this.DownloadingPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
