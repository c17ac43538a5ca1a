/*
 * Downloads installer, patch and shortcut-tool packages through an update client, then either
 * launches the installer or applies the patch or tool to the existing installation. Server URL,
 * download IDs, file names and version come from a DownloadManagerConfig XML, read by the
 * constructors into the DMAttributes properties. Each Download* method creates a fresh client,
 * clears the shared temp download folder, downloads, moves the result under its configured name
 * and, for the patch and shortcut tool, unzips it. The DownloadAndApply* methods then stop the
 * running processes, swap files in the install directory and restart the service and, if it was
 * running before, the shell.
 */
using DownloadManager.ProductXML;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BRITERIO;

namespace DownloadManager
{
    /// <summary>
    /// Keeps one update client at a time; each Download* call replaces it, and CancelDownload acts
    /// on whichever was created last.
    /// </summary>
    public class DMManager
    {
        /// <summary>
        /// Built anew in each Download* method and passed to Control.Invoke by the progress
        /// handler, so it is null until a download has started.
        /// </summary>
        private PropertySetter propertySetter = null;
        /// <summary>
        /// Set only by the constructor that takes a ProgressBar; with the parameterless constructor
        /// it stays null and progress updates fail inside the handler's catch.
        /// </summary>
        private ProgressBar progressBar = null;

        /// <summary>
        /// Null until a Download* method runs, so CancelDownload must only be called after one of
        /// them.
        /// </summary>
        private XLMAUClient briterioUpdateClient = null;
        DMAttributes productAttributes = null;
        DMAttributes packageAttributes = null;
        DMAttributes patchAttributes = null;
        DMAttributes dotnetAttributes = null;
        DMAttributes productNameAttributes = null;

        /// <summary>
        /// Server URL assigned to the update client before every download.
        /// </summary>
        private string auServerURL = string.Empty;
        /// <summary>
        /// Once set by CancelDownload it is never cleared, so any later DownloadException on this
        /// instance is logged as Information instead of Error.
        /// </summary>
        private bool IsDownloadCancel = false;
        /// <summary>
        /// Raw VersionNumber string from the config; LaunchInstaller splits it on '.' and needs at
        /// least two integer parts.
        /// </summary>
        private string Version = string.Empty;
        
        /// <summary>
        /// The registry key path under HKLM that holds INSTALLDIR and ProductVersion.
        /// </summary>
        public string XDARegistryEntry
        {
            get
            {
                string strXDARegistryEntry = "SOFTWARE\\Obrefen\\{FDA5FE52-B510-4cfa-97AA-443F0D0E69B1}";
                // IntPtr.Size is 8 only in a 64-bit process; there the Wow6432Node path is used,
                // the place where Windows keeps the 32-bit registry view.
                if (IntPtr.Size == 8)
                    strXDARegistryEntry = "SOFTWARE\\Wow6432Node\\Obrefen\\{FDA5FE52-B510-4cfa-97AA-443F0D0E69B1}";
                return strXDARegistryEntry;
            }
        }

        /// <summary>
        /// Fallback key: ReplaceDlls, PlaceDotNetExe and StartApplication open this one only when
        /// the XDARegistryEntry key is missing.
        /// </summary>
        public string XDASpecificRegistryEntry
        {
            get
            {
                string strXDASpecificRegistryEntry = "SOFTWARE\\Obrefen\\{823955AE-E37C-4267-A39A-AE931EEC631E}";
                if (IntPtr.Size == 8)
                    strXDASpecificRegistryEntry = "SOFTWARE\\Wow6432Node\\Obrefen\\{823955AE-E37C-4267-A39A-AE931EEC631E}";
                return strXDASpecificRegistryEntry;
            }
        }

        /// <summary>
        /// Uses the same 64-bit Wow6432Node switch as the two keys above.
        /// </summary>
        public string XDASmartClient
        {
            get
            {
                string strXDASpecificRegistryEntry = "SOFTWARE\\Obrefen\\ObrefenDeviceSmartClient";
                if (IntPtr.Size == 8)
                    strXDASpecificRegistryEntry = "SOFTWARE\\Wow6432Node\\Obrefen\\ObrefenDeviceSmartClient";
                return strXDASpecificRegistryEntry;
            }
        }

        public DMAttributes ProductAttributes
        {
            get { return productAttributes; }
            set { productAttributes = value; }
        }

        public DMAttributes PackageAttributes
        {
            get { return packageAttributes; }
            set { packageAttributes = value; }
        }

        public DMAttributes PatchAttributes
        {
            get { return patchAttributes; }
            set { patchAttributes = value; }
        }

        public DMAttributes DotnetAttributes
        {
            get { return dotnetAttributes; }
            set { dotnetAttributes = value; }
        }

        public DMAttributes ProductNameAttributes
        {
            get { return productNameAttributes; }
            set { productNameAttributes = value; }
        }

        /// <summary>
        /// Reads its settings from the embedded DMConfig resource. Every element it queries must
        /// exist, because SelectSingleNode returns null for a missing node and the following
        /// InnerText access then throws out of the constructor.
        /// </summary>
        public DMManager()
        {
            XmlDocument srmConfigXml = new XmlDocument();
            // LoadXml parses the resource as an XML string, not a file path.
            srmConfigXml.LoadXml(DownloadManager.Properties.Resources.DMConfig);

            auServerURL = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/AUServerURL").InnerText;

            DMAttributes packageAttri = new DMAttributes();
            packageAttri.DownLoadID = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/PackageDownloadID").InnerText;
            packageAttri.FileName = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/PackageFileName").InnerText;

            DMAttributes productAttri = new DMAttributes();
            productAttri.DownLoadID = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/ProductDownloadID").InnerText;
            productAttri.FileName = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/ProductFileName").InnerText;

            DMAttributes productNameAttri = new DMAttributes();
            // Only FileName is filled here; DownloadFiles uses it as a substring to match files in
            // the temp folder that must survive cleanup.
            productNameAttri.FileName = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/ProductName").InnerText;

            DMAttributes patchAttri = new DMAttributes();
            patchAttri.DownLoadID = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/PatchDownloadID").InnerText;
            patchAttri.FileName = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/PatchFileName").InnerText;

            // Only this constructor fills DotnetAttributes, so the shortcut-tool download path
            // needs it, or the property set by hand.
            DMAttributes dotnetAttri = new DMAttributes();
            dotnetAttri.DownLoadID = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/DotNetExeDownloadID").InnerText;
            dotnetAttri.FileName = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/DotNetExeFileName").InnerText;

            PackageAttributes = packageAttri;
            ProductAttributes = productAttri;
            ProductNameAttributes = productNameAttri;
            PatchAttributes = patchAttri;
            DotnetAttributes = dotnetAttri;

            Version = srmConfigXml.SelectSingleNode("/DownloadManagerConfig/VersionNumber").InnerText;
        }

        /// <summary>
        /// Reads the same settings from a caller-supplied document and keeps the progress bar for
        /// download events. DotnetExe settings are not read, so DotnetAttributes stays null unless
        /// the caller sets it.
        /// </summary>
        public DMManager(ProgressBar progress, XmlDocument doc)
        {
            DMAttributes packageAttri = new DMAttributes();
            packageAttri.DownLoadID = doc.SelectSingleNode("/DownloadManagerConfig/PackageDownloadID").InnerText;
            packageAttri.FileName = doc.SelectSingleNode("/DownloadManagerConfig/PackageFileName").InnerText;

            DMAttributes productAttri = new DMAttributes();
            productAttri.DownLoadID = doc.SelectSingleNode("/DownloadManagerConfig/ProductDownloadID").InnerText;
            productAttri.FileName = doc.SelectSingleNode("/DownloadManagerConfig/ProductFileName").InnerText;

            auServerURL = doc.SelectSingleNode("/DownloadManagerConfig/AUServerURL").InnerText;

            DMAttributes productNameAttri = new DMAttributes();
            productNameAttri.FileName = doc.SelectSingleNode("/DownloadManagerConfig/ProductName").InnerText;

            DMAttributes patchAttri = new DMAttributes();
            patchAttri.DownLoadID = doc.SelectSingleNode("/DownloadManagerConfig/PatchDownloadID").InnerText;
            patchAttri.FileName = doc.SelectSingleNode("/DownloadManagerConfig/PatchFileName").InnerText;

            PackageAttributes = packageAttri;
            ProductAttributes = productAttri;
            ProductNameAttributes = productNameAttri;
            PatchAttributes = patchAttri;
            progressBar = progress;

            Version = doc.SelectSingleNode("/DownloadManagerConfig/VersionNumber").InnerText;

        }

        /// <summary>
        /// Sets the flag first so the DownloadException raised by the interrupted download is
        /// logged as Information, not Error.
        /// </summary>
        public void CancelDownload()
        {
            IsDownloadCancel = true;
            // SecurityProtocol is a process-wide setting; it is set again before every call into
            // the client so its requests offer TLS 1.0, 1.1 and 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            briterioUpdateClient.CancelDownload();
        }


        /// <summary>
        /// Downloads the product and package files into the temp folder and returns false on any
        /// failure, having logged it. When siteGuid is non-empty, the download counter is also
        /// updated after both files are in place. Progress is reported only when IsSilent is false.
        /// </summary>
        public bool DownloadFiles(ProxyData proxyInfo, Proxy proxy, Boolean IsSilent, string siteGuid)
        {
            try
            {
                DMEventLog.WriteEvent("Init Download Files ", EventLogEntryType.Information);

                propertySetter = new PropertySetter(SetPropertyValue);

                briterioUpdateClient = new XLMAUClient();

                if (IsSilent == false)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    // Progress events are wired only for interactive runs, and
                    // client_OnDownLoadStatus needs the progressBar from the second constructor.
                    briterioUpdateClient.OnDownLoadStatus += new XLMAUClient.dlgDownLoadStatus(client_OnDownLoadStatus);
                }

                briterioUpdateClient.URL = auServerURL;

                // A proxy is applied only when the settings are marked valid and a Proxy object
                // exists; if GetWebProxy returns null the client keeps its default.
                if (proxyInfo.ValidProxy == true && proxy != null)
                {
                    IWebProxy iwebproxy = proxy.GetWebProxy(briterioUpdateClient.URL);

                    if (iwebproxy != null)
                        briterioUpdateClient.Proxy = iwebproxy;
                }

                // Download order: product first, then package; both land in the same folder under
                // their configured FileName.
                List<DMAttributes> downLoadAttributes = new List<DMAttributes>();
                downLoadAttributes.Add(ProductAttributes);
                downLoadAttributes.Add(PackageAttributes);

                // The shared working folder under the user's temp path; the patch and
                // shortcut-tool flows and LaunchInstaller use the same folder.
                string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);

                if (Directory.Exists(downLoadFolder))
                {
                    // Before Downloading, Delete Previous version files from downloadfolder except for metadata file.
                    string[] downloadedFiles = Directory.GetFiles(downLoadFolder);

                    // Each file is deleted unless it is XDA_MetaData.xml (compared
                    // case-insensitively) or its name contains the product name (case-sensitive).
                    // For example, a product name of "Setup" would keep "Setup.exe". A file that
                    // cannot be deleted is logged and skipped, so cleanup never aborts the
                    // download.
                    foreach (string filepath in downloadedFiles)
                    {
                        string fileName = Path.GetFileName(filepath);
                        bool IsProductExe = false;
                        if (fileName.Contains(ProductNameAttributes.FileName))
                        {
                            IsProductExe = true;
                        }

                        try
                        {
                            if (!fileName.ToLower().Equals("XDA_MetaData.xml".ToLower()))
                            {
                                if (!IsProductExe)
                                {
                                    File.Delete(filepath);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DMEventLog.WriteEvent("Error occured while deleteing files:  " + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }

                // Covers both a first run and a folder that did not exist before the cleanup
                // above.
                if (!Directory.Exists(downLoadFolder))
                    Directory.CreateDirectory(downLoadFolder);

                for (int index = 0; index < downLoadAttributes.Count; index++)
                {
                    DMAttributes attributes = downLoadAttributes[index];
                    // The client downloads whatever DownLoadID is currently set, so it is
                    // reassigned before each Download call in the loop.
                    briterioUpdateClient.DownLoadID = attributes.DownLoadID;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    briterioUpdateClient.Download();
                    string tempFilePath = Path.Combine(downLoadFolder, attributes.FileName);
                    // File.Move throws if the target exists, so any earlier copy under the
                    // configured name is removed first.
                    if (File.Exists(tempFilePath))
                        File.Delete(tempFilePath);
                    // TempSetupFile is where the client left the downloaded data; moving it gives
                    // it the configured FileName inside the working folder.
                    File.Move(briterioUpdateClient.TempSetupFile, tempFilePath);
                }

                if (!string.IsNullOrEmpty(siteGuid))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    briterioUpdateClient.UpdateDownloadCounter(siteGuid);
                }

                return true;

            }
            catch (XLMAUClient.DownloadException e)
            {
                // A cancel surfaces as a DownloadException; the flag only changes the event level,
                // and the method returns false either way.
                if (IsDownloadCancel)
                    DMEventLog.WriteEvent("AUClient Error DownloadFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Information);
                else
                    DMEventLog.WriteEvent("AUClient Error DownloadFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("AU Error DownloadFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Downloads and unzips the patch, replaces the library in the install directory and
        /// restarts the service. StartApplication runs even when replacement failed, and the result
        /// reflects only ReplaceDlls. Returns false at once, touching nothing, if the download or
        /// unzip fails.
        /// </summary>
        public bool DownloadAndApplyPatchFiles(ProxyData proxyInfo, Proxy proxy, Boolean IsSilent, string siteGuid)
        {
            bool IsShellRunning = false;

            if (!DownloadPatchFiles(proxyInfo, proxy, IsSilent, siteGuid))
                return false;
            // Checked before ReplaceDlls kills the shell, so StartApplication relaunches the shell
            // only when one of these processes was running beforehand.
            if (Process.GetProcessesByName("Device.SmartClient").Length > 0 || Process.GetProcessesByName("xda.shell").Length > 0)
                IsShellRunning = true;
            // STOP SERVICE And Stop Shell
            bool isReplaced = ReplaceDlls();
            StartApplication(IsShellRunning);
            return isReplaced;
        }

        /// <summary>
        /// Same sequence as DownloadAndApplyPatchFiles for the shortcut tool. CreateShortcut runs
        /// even if placing the files failed, and the result is true only when both succeed.
        /// </summary>
        public bool DownloadAndApplyDotnetVersionShortCut(ProxyData proxyInfo, Proxy proxy, Boolean IsSilent, string siteGuid, string LangID)
        {
            bool IsShellRunning = false;
            if (!DownloadDotnetVersionShortCut(proxyInfo, proxy, IsSilent, siteGuid))
                return false;
            // Recorded before PlaceDotNetExe stops the shell, for the same relaunch decision.
            if (Process.GetProcessesByName("Device.SmartClient").Length > 0 || Process.GetProcessesByName("xda.shell").Length > 0)
                IsShellRunning = true;
            // STOP SERVICE
            bool isPlaced = PlaceDotNetExe();
            bool isCreated = CreateShortcut(LangID);
            StartApplication(IsShellRunning);
            return isPlaced && isCreated;
        }

        /// <summary>
        /// Downloads the shortcut-tool archive named by DotnetAttributes and unzips it into the
        /// working folder. Returns the unzip result, or false for an empty download or any
        /// exception; a null DotnetAttributes ends up in the general catch.
        /// </summary>
        public bool DownloadDotnetVersionShortCut(ProxyData proxyInfo, Proxy proxy, Boolean IsSilent, string siteGuid)
        {
            try
            {
                DMEventLog.WriteEvent("Init DownloadDotnetVersionShortCut", EventLogEntryType.Information);

                // No progress handler is attached in this flow, so the delegate is created but
                // never invoked here.
                propertySetter = new PropertySetter(SetPropertyValue);

                briterioUpdateClient = new XLMAUClient();

                briterioUpdateClient.URL = auServerURL;

                if (proxyInfo.ValidProxy == true && proxy != null)
                {
                    IWebProxy iwebproxy = proxy.GetWebProxy(briterioUpdateClient.URL);

                    if (iwebproxy != null)
                        briterioUpdateClient.Proxy = iwebproxy;
                }

                string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);

                if (Directory.Exists(downLoadFolder))
                {
                    // Everything in the folder is removed except a file named exactly like the
                    // tool archive, ignoring case; failures are logged per file and skipped.
                    string[] downloadedFiles = Directory.GetFiles(downLoadFolder);

                    foreach (string filepath in downloadedFiles)
                    {
                        string fileName = Path.GetFileName(filepath);

                        try
                        {
                            if (!fileName.ToLower().Equals(DotnetAttributes.FileName.ToLower()))
                            {
                                File.Delete(filepath);
                            }
                        }
                        catch (Exception ex)
                        {
                            DMEventLog.WriteEvent("Error occured while deleteing existing dot net shortcut file:  " + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }

                if (!Directory.Exists(downLoadFolder))
                    Directory.CreateDirectory(downLoadFolder);

                DMEventLog.WriteEvent("Download Dotnet Shortcut Files started ", EventLogEntryType.Information);
                briterioUpdateClient.DownLoadID = DotnetAttributes.DownLoadID;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Blocks until the client finishes or throws; afterwards TempSetupFile names the
                // downloaded data.
                briterioUpdateClient.Download();
                DMEventLog.WriteEvent("Download id : " + briterioUpdateClient.DownLoadID, EventLogEntryType.Information);

                string tempFilePath = Path.Combine(downLoadFolder, DotnetAttributes.FileName);

                FileInfo inFile = new FileInfo(briterioUpdateClient.TempSetupFile);
                DMEventLog.WriteEvent("Download file  size in bytes: " + inFile.Length.ToString(), EventLogEntryType.Information);
                // A zero-byte download returns false and is left where the client put it, not
                // moved or unzipped.
                if (inFile.Length > 0)
                {
                    if (File.Exists(tempFilePath))
                        File.Delete(tempFilePath);
                    File.Move(briterioUpdateClient.TempSetupFile, tempFilePath);

                    inFile = new FileInfo(tempFilePath);
                    DMEventLog.WriteEvent("Download file  size in bytes: " + inFile.Length.ToString(), EventLogEntryType.Information);

                    // Extracts next to the archive; the trailing backslash is needed because
                    // GetEntryPath appends entry names to this string directly.
                    bool IsUnzip = DecompressZip(tempFilePath, downLoadFolder + @"\");
                    return IsUnzip;
                }
                else
                {
                    DMEventLog.WriteEvent("Downloaded file is empty " + inFile.Length.ToString(), EventLogEntryType.Information);
                    return false;
                }

            }
            catch (XLMAUClient.DownloadException e)
            {
                if (IsDownloadCancel)
                    DMEventLog.WriteEvent("AUClient Error Download Dotnet Files: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Information);
                else
                    DMEventLog.WriteEvent("AUClient Error Download Dotnet Files: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("AU Error DownloadDotnetFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Same steps as DownloadDotnetVersionShortCut, driven by PatchAttributes. The unzipped
        /// patch libraries stay in the working folder for ReplaceDlls to pick up.
        /// </summary>
        public bool DownloadPatchFiles(ProxyData proxyInfo, Proxy proxy, Boolean IsSilent, string siteGuid)
        {
            try
            {
                DMEventLog.WriteEvent("Init Download Patch Files ", EventLogEntryType.Information);

                propertySetter = new PropertySetter(SetPropertyValue);

                briterioUpdateClient = new XLMAUClient();

                briterioUpdateClient.URL = auServerURL;

                if (proxyInfo.ValidProxy == true && proxy != null)
                {
                    IWebProxy iwebproxy = proxy.GetWebProxy(briterioUpdateClient.URL);

                    if (iwebproxy != null)
                        briterioUpdateClient.Proxy = iwebproxy;
                }

                string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);

                if (Directory.Exists(downLoadFolder))
                {
                    string[] downloadedFiles = Directory.GetFiles(downLoadFolder);

                    foreach (string filepath in downloadedFiles)
                    {
                        string fileName = Path.GetFileName(filepath);

                        try
                        {
                            // Only a file with the patch archive's name survives cleanup, so patch
                            // libraries from an earlier run are removed before the new archive is
                            // unzipped.
                            if (!fileName.ToLower().Equals(PatchAttributes.FileName.ToLower()))
                            {
                                File.Delete(filepath);
                            }
                        }
                        catch (Exception ex)
                        {
                            DMEventLog.WriteEvent("Error occured while deleteing existing patch file:  " + ex.Message, EventLogEntryType.Error);
                        }
                    }
                }

                if (!Directory.Exists(downLoadFolder))
                    Directory.CreateDirectory(downLoadFolder);

                DMEventLog.WriteEvent("Download Patch Files started ", EventLogEntryType.Information);
                briterioUpdateClient.DownLoadID = PatchAttributes.DownLoadID;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                briterioUpdateClient.Download();
                DMEventLog.WriteEvent("Download id : " + briterioUpdateClient.DownLoadID, EventLogEntryType.Information);

                string tempFilePath = Path.Combine(downLoadFolder, PatchAttributes.FileName);

                FileInfo inFile = new FileInfo(briterioUpdateClient.TempSetupFile);
                DMEventLog.WriteEvent("Download file  size in bytes: " + inFile.Length.ToString(), EventLogEntryType.Information);
                // Zero length means nothing usable arrived; the method returns false without
                // unzipping.
                if (inFile.Length > 0)
                {
                    if (File.Exists(tempFilePath))
                        File.Delete(tempFilePath);
                    File.Move(briterioUpdateClient.TempSetupFile, tempFilePath);

                    inFile = new FileInfo(tempFilePath);
                    DMEventLog.WriteEvent("Download file  size in bytes: " + inFile.Length.ToString(), EventLogEntryType.Information);

                    bool IsUnzip = DecompressZip(tempFilePath, downLoadFolder + @"\");
                    return IsUnzip;
                }
                else
                {
                    DMEventLog.WriteEvent("Downloaded file is empty " + inFile.Length.ToString(), EventLogEntryType.Information);
                    return false;
                }

            }
            catch (XLMAUClient.DownloadException e)
            {
                if (IsDownloadCancel)
                    DMEventLog.WriteEvent("AUClient Error DownloadPatchFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Information);
                else
                    DMEventLog.WriteEvent("AUClient Error DownloadPatchFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("AU Error DownloadPatchFiles: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Kills every process with the given name and keeps polling until none remains, returning
        /// true; with no such process it returns true at once. On any exception it writes the
        /// message and stack trace to TestPermissions\Error.log under the temp path, replacing
        /// earlier contents, and returns false.
        /// </summary>
        private Boolean StopProcess(string processName)
        {
            try
            {
                bool bKilled = false;

                Process[] smartclientProcess = Process.GetProcessesByName(processName);

                if (smartclientProcess == null)
                {
                    return true;
                }

                // The first 10-second sleep after Kill gives the processes time to exit before the
                // polling loop starts.
                if (smartclientProcess.Length > 0)
                {
                    bKilled = true;
                    foreach (Process process in smartclientProcess)
                        process.Kill();
                    Thread.Sleep(10000);

                }

                // Runs only when something was killed; each pass re-queries by name and sleeps
                // another 10 seconds while any instance is still present, with no upper limit on
                // passes.
                while (bKilled)
                {
                    smartclientProcess = Process.GetProcessesByName(processName);
                    if (smartclientProcess != null)
                    {
                        if (smartclientProcess.Length > 0)
                        {
                            Thread.Sleep(10000);
                            continue;
                        }
                        else
                            break;
                    }
                    else
                        break;


                }

                return true;
            }
            catch (Exception e)
            {

                // CreateDirectory does nothing if the folder already exists, so the log write
                // below always has a target folder.
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TestPermissions"));
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "TestPermissions\\Error.log"), "Stop Process : " + e.Message + "\n" + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Moves ShortCutReplace.exe and its config from the working folder into the install
        /// directory's bin folder. It stops the shell and service first, since a running process
        /// could hold these files. If neither registry key exists it returns true without moving
        /// anything.
        /// </summary>
        private Boolean PlaceDotNetExe()
        {
            try
            {
                Microsoft.Win32.RegistryKey installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDARegistryEntry);
                if (installedPath == null)
                {
                    installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDASpecificRegistryEntry);
                }
                if (installedPath != null)
                {
                    // Convert.ToString turns a missing INSTALLDIR value into an empty string, so
                    // the paths below become relative to the current directory.
                    string InstallDir = Convert.ToString(installedPath.GetValue("INSTALLDIR"));
                    installedPath.Close();
                    string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);

                    // The results of both StopProcess calls are not checked; the move goes ahead
                    // either way.
                    bool istoped = StopProcess("Xda.Shell");
                    bool isstoped = StopProcess("Xda.Service");

                    // Existing copies are deleted first because File.Move does not overwrite.
                    if (File.Exists(Path.Combine(InstallDir, "bin\\ShortCutReplace.exe")))
                        File.Delete(Path.Combine(InstallDir, "bin\\ShortCutReplace.exe"));

                    if (File.Exists(Path.Combine(InstallDir, "bin\\ShortCutReplace.exe.config")))
                        File.Delete(Path.Combine(InstallDir, "bin\\ShortCutReplace.exe.config"));

                    // Both files must have been extracted by DownloadDotnetVersionShortCut; a
                    // missing one throws, is logged, and yields false.
                    File.Move(Path.Combine(downLoadFolder, "ShortCutReplace.exe"), Path.Combine(InstallDir, "bin\\ShortCutReplace.exe"));
                    File.Move(Path.Combine(downLoadFolder, "ShortCutReplace.exe.config"), Path.Combine(InstallDir, "bin\\ShortCutReplace.exe.config"));
                }
                return true;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("DM Error Dotnet Files move failed: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Any exception from ShortCutReplace.ResolveShortcut is logged and reported as false
        /// rather than rethrown.
        /// </summary>
        private Boolean CreateShortcut(string LangID)
        {
            try
            {
                ShortCutReplace shortCutReplace = new ShortCutReplace();
                shortCutReplace.ResolveShortcut(LangID);
                return true;
            }
            catch (Exception ex)
            {
                DMEventLog.WriteEvent("DM Error CreateShortcut failed: " + ex.ToString() + "\nStackTrace: " + ex.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Swaps Infrastructure.Library.dll and .pdb in the install directory's bin folder for the
        /// patched pair that matches the installed ProductVersion. The current files are first
        /// renamed with an Old_ prefix. If any step of the swap fails, the Old_ copies are moved
        /// back, so the installation ends with either the patched pair or its previous files.
        /// </summary>
        private Boolean ReplaceDlls()
        {
            try
            {
                Microsoft.Win32.RegistryKey installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDARegistryEntry);
                if (installedPath == null)
                {
                    installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDASpecificRegistryEntry);
                }
                // Unlike PlaceDotNetExe, a missing key or value here throws and lands in the outer
                // catch, which logs it and returns false.
                string InstallDir = installedPath.GetValue("INSTALLDIR").ToString();
                string currentVersion = installedPath.GetValue("ProductVersion").ToString();
                installedPath.Close();
                string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);

                // Both must stop; if StopProcess fails for either, nothing in bin is touched and
                // the method returns false.
                bool isUIstoped =  StopProcess("Xda.Shell");
                bool isServicestoped = StopProcess("Xda.Service");

                if(isUIstoped && isServicestoped)
                {
                    DMEventLog.WriteEvent("Init file copying ", EventLogEntryType.Information);
                    try
                    {
                        // An earlier Old_ backup is deleted so the rename can succeed, since
                        // File.Move does not overwrite; the backup always holds the files replaced
                        // by the latest attempt.
                        if (File.Exists(Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll")))
                        {
                            if (File.Exists(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.dll")))
                            {
                                File.Delete(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.dll"));
                            }
                            File.Move(Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll"), Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.dll"));
                        }

                        if (File.Exists(Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb")))
                        {
                            if (File.Exists(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.pdb")))
                            {
                                File.Delete(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.pdb"));
                            }
                            File.Move(Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb"), Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.pdb"));
                        }

                        // The patched library is chosen by exact string match on ProductVersion;
                        // for example "5.4.35" takes Infrastructure.Library_5435.dll and .pdb from
                        // the working folder.
                        if (currentVersion == "5.4.35")
                        {
                            File.Move(Path.Combine(downLoadFolder, "Infrastructure.Library_5435.dll"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll"));
                            File.Move(Path.Combine(downLoadFolder, "Infrastructure.Library_5435.pdb"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb"));
                        }
                        else if (currentVersion == "5.4.47")
                        {
                            File.Move(Path.Combine(downLoadFolder, "Infrastructure.Library_5447.dll"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll"));
                            File.Move(Path.Combine(downLoadFolder, "Infrastructure.Library_5447.pdb"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb"));
                        }
                        else
                        {
                            // No library for this version: the handler below puts the old one back.
                            throw new FileNotFoundException("No patch library for version " + currentVersion);
                        }

                    }
                    catch (Exception e)
                    {
                        // Restore path: each Old_ file that exists replaces whatever is now at the
                        // live name. This covers a failure after the rename, after a partial move,
                        // or the unsupported-version throw.
                        DMEventLog.WriteEvent("DM Error Patch Files move failed: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                        if (File.Exists(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.dll")))
                        {
                            if (File.Exists(Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll")))
                                File.Delete(Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll"));
                            File.Move(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.dll"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.dll"));
                        }

                        if (File.Exists(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.pdb")))
                        {
                            if (File.Exists(Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb")))
                                File.Delete(Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb"));
                            File.Move(Path.Combine(InstallDir, "bin\\Old_Infrastructure.Library.pdb"), Path.Combine(InstallDir, "bin\\Infrastructure.Library.pdb"));
                        }
                        // Returning false here skips the final return true; the caller still
                        // restarts the application.
                        return false;
                    }
                }
                else
                {
                    DMEventLog.WriteEvent("Unable to stop Service / Shell ", EventLogEntryType.Information);
                    return false;
                }

                // Reached only when both processes stopped and both the dll and the pdb were moved
                // into place.
                return true;

            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("DM Error ReplaceDlls: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Starts the Windows service Xda.Service if it is stopped, then relaunches the shell when
        /// IsUIrunning is true. Service start failures are logged but do not change the result. The
        /// method returns false only if a later step throws.
        /// </summary>
        private Boolean StartApplication(Boolean IsUIrunning)
        {
            try
            {
                DMEventLog.WriteEvent("Starting XDA service ", EventLogEntryType.Information);
                ServiceController sCon = new ServiceController();
                sCon.ServiceName = "Xda.Service";
                DMEventLog.WriteEvent(string.Format("The xda.service status is currently set to {0}",
                sCon.Status.ToString()), EventLogEntryType.Information);
                if (sCon.Status == ServiceControllerStatus.Stopped)
                {
                    try
                    {
                        sCon.Start();
                        // Waits up to 60 seconds for Running; a timeout throws here and is only
                        // logged, so the shell step still runs.
                        sCon.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 60));
                    }
                    catch (Exception e)
                    {
                        DMEventLog.WriteEvent("Starting XDA service fails " + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                    }
                }
                // Reflects the process check done before StopProcess ran, so a shell that was not
                // open before the update is not started.
                if (IsUIrunning)
                {
                    DMEventLog.WriteEvent("Starting XDA Shell ", EventLogEntryType.Information);

                    Microsoft.Win32.RegistryKey installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDARegistryEntry);
                    if (installedPath == null)
                    {
                        installedPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(XDASpecificRegistryEntry);
                    }
                    if (installedPath != null)
                    {
                        string InstallDir = installedPath.GetValue("INSTALLDIR").ToString();
                        installedPath.Close();
                        ProcessUtil util = new ProcessUtil();
                        string shellPath = Path.Combine(InstallDir, "Bin\\Xda.Shell.exe");
                        // Set when the global settings channel cannot be obtained; in that case
                        // the shell is not launched.
                        bool expectionExists = false;
                        try
                        {
                            GlobalSettingsChannel gsChannel = new GlobalSettingsChannel();
                            // A null channel gets one retry after a one-minute wait; if it is
                            // still null, or creating it throws, the launch is skipped.
                            if (gsChannel.GetGlobalSettingsChannel() == null)
                            {
                                Thread.Sleep(new TimeSpan(0, 1, 00));
                                if (gsChannel.GetGlobalSettingsChannel() == null)
                                    expectionExists = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            DMEventLog.WriteEvent("Error While CretingChanel For GLobalSettings" + ex.ToString(), EventLogEntryType.Warning);
                            expectionExists = true;
                        }
                        if (!expectionExists)
                        {
                            // ProcessUtil.createProcess is used to start Xda.Shell.exe from the
                            // install directory's Bin folder.
                            util.createProcess(shellPath);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("DM Error StartApplication: " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Unzips the package archive, edits the repackaged-values XML it contains to match the
        /// options passed in, and starts the downloaded product executable. Failures are logged,
        /// not thrown, and nothing is started if the unzip fails.
        /// </summary>
        public void LaunchInstaller(StringBuilder args, string lang, bool showEULA, ProxyData proxyInfo, bool gs_EnableCPC)
        {
            try
            {
                // A null or empty language falls back to the current culture as returned by
                // DMMiscellaneous.
                if (lang == null || lang == string.Empty)
                    lang = new DMMiscellaneous().GetCurrentCulture();
                
                 string downLoadFolder = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER); 
                 // The settings file edited below is expected inside the folder the package unzips
                 // into.
                 string pxrsPath = downLoadFolder + "\\" + Repackager.Utilities.XmlSerDeser.RepackagedValuesXmlName;
                // The archive is looked up as DownLoadID plus ".zip", so it must exist in the
                // working folder under that name.
                string zipPath = Path.Combine(downLoadFolder, PackageAttributes.DownLoadID + ".zip");

                bool isUnzip = DecompressZip(zipPath, downLoadFolder + @"\");

                bool IsNewThemeInstance = false;
                bool CDMValue = false;
                

                if (isUnzip)
                {
                    ProductXMLEditor productXMLEditor = new ProductXMLEditor();
                    string[] versionValue = Version.Split('.');
                    // Two-part version test: a major above 5, or major 5 with minor at least 2.
                    // For example, "5.2" and "6.0" set the flag, while "5.1" does not. Fewer than
                    // two parts or non-numeric parts throw and end in the outer catch.
                    if ((Convert.ToInt32(versionValue[0]) >= 5 && Convert.ToInt32(versionValue[1]) >= 2) || (Convert.ToInt32(versionValue[0]) > 5 ))
                    {
                        IsNewThemeInstance = true;
                    }
                    productXMLEditor.AddProxySettings(pxrsPath, proxyInfo,IsNewThemeInstance);
                    productXMLEditor.AddAdminDetails(pxrsPath, downLoadFolder, IsNewThemeInstance);

                    if (showEULA)
                    {
                        productXMLEditor.EditShowEula(pxrsPath, showEULA, IsNewThemeInstance);                          
                    }
                    else
                    {
                        // With showEULA false the CPC setting decides through the ref parameter;
                        // showEULA is not read again in this method afterwards.
                        productXMLEditor.CheckCPCForEULA(pxrsPath, ref showEULA, gs_EnableCPC, IsNewThemeInstance);
                    }
                    //wpf  re adding this for cdm install             
                            if ((Convert.ToInt32(versionValue[0]) >= 6 && Convert.ToInt32(versionValue[1]) >= 1) || (Convert.ToInt32(versionValue[0]) > 6))
                            {
                                // Runs only for major 6 with minor at least 1, or a major above 6.
                                // CDMValue is set through ref and picks SKIPLC=false when true,
                                // otherwise SKIPLC=true, appended to the caller's args.
                                productXMLEditor.CheckXrsForCDM(pxrsPath, ref CDMValue, IsNewThemeInstance);
                                if (CDMValue)
                                {
                                    args.Append(" SKIPLC=false");
                                }
                                else
                                {
                                    args.Append(" SKIPLC=true");
                                }
                            }
                    // Starts the product executable from the working folder, not the package
                    // archive.
                    ProcessStartInfo info = new ProcessStartInfo();
                    string downLoadFolderInstaller = Path.Combine(Path.GetTempPath(), DMConstants.TEMPFOLDER);
                    info.FileName = Path.Combine(downLoadFolderInstaller, ProductAttributes.FileName);
                    // The command line is " /L" plus the language, a space, then everything
                    // appended to args, including any SKIPLC switch from above.
                    info.Arguments = " /L" + lang + " " + args.ToString();

                    DMEventLog.WriteEvent("Arguments " + info.Arguments, EventLogEntryType.Information);
                    // Process.Start does not wait, so the method returns as soon as the installer
                    // has been launched.
                    Process.Start(info);
                }
                else
                {
                    DMEventLog.WriteEvent("Error unziping files ", EventLogEntryType.Error);
                }
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("Error launching installer/upgrade " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Returns the file's text, decrypted when it starts with the ENCRYPTED marker. Every
        /// occurrence of the marker is removed before decryption. A line break is then added before
        /// each RepackagedValue and InstallerSettings opening tag, which puts those elements on
        /// separate lines. Unmarked text is returned as read.
        /// </summary>
        private string DecryptXRS(string xrxPath)
        {
            StreamReader readerFile = new StreamReader(xrxPath);
            string decryptedString = string.Empty;

            if (readerFile != null)
            {
                string fileString = readerFile.ReadToEnd();

                if (fileString.StartsWith("ENCRYPTED"))
                {
                    fileString = fileString.Replace("ENCRYPTED", "");
                    Repackager.Crypt crp = new Repackager.Crypt();
                    string decryptedData = crp.decryptString(fileString);

                    string decptryedDataTemp = decryptedData.Replace("<RepackagedValue>", Environment.NewLine + "<RepackagedValue>");
                    decryptedString = decptryedDataTemp.Replace("<InstallerSettings>", Environment.NewLine + "<InstallerSettings>");
                }
                else
                {
                    decryptedString = fileString;
                }
            }
            return decryptedString;
        }

        /// <summary>
        /// Converts the client's 0-to-1 fraction to a whole percent and sets ProgressBar.Value on
        /// the UI thread through Control.Invoke. For example, 0.125 gives 12.5, which rounds away
        /// from zero to 13.
        /// </summary>
        void client_OnDownLoadStatus(string message, double percentComplete)
        {
            try
            {
                // Convert.ToInt32 throws OverflowException for NaN or values beyond the int range;
                // that case is dropped silently.
                int result = Convert.ToInt32(Math.Round(percentComplete * 100, MidpointRounding.AwayFromZero));
                this.progressBar.Invoke(propertySetter, new object[] { this.progressBar, "Value", result });
            }
            catch (ArgumentOutOfRangeException)
            { }
            catch (OverflowException)
            { }
            catch (Exception e)
            {
                // Other errors, including a null progressBar, are logged at Warning after a cancel
                // and at Error otherwise; they never propagate back into the client.
                if (IsDownloadCancel)
                    DMEventLog.WriteEvent("AU Server OnDownLoadStatus " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Warning);
                else
                    DMEventLog.WriteEvent("AU Server OnDownLoadStatus Error " + e.ToString() + "\nStackTrace: " + e.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Sets a public property by name through reflection; a name that matches no public
        /// property leaves propertyInfo null and throws.
        /// </summary>
        private void SetPropertyValue(object target, string propertyName, object value)
        {
            Type type = target.GetType();
            System.Reflection.PropertyInfo propertyInfo = type.GetProperty(propertyName);
            propertyInfo.SetValue(target, value, null);
        }

        /// <summary>
        /// Signature passed to Control.Invoke so SetPropertyValue runs on the thread that owns the
        /// progress bar.
        /// </summary>
        private delegate void PropertySetter(object target, string propertyName, object value);
                //zip
        public bool DecompressZip(string ZipFile, string OutputDirectory)
        {
            // Returns true for a null or empty path without extracting anything, and false after
            // logging if reading or extraction throws. Extracted files overwrite same-named files
            // in the output folder.
            bool bflags = true;
            try
            {
                if (!string.IsNullOrEmpty(ZipFile))
                {
                    using (FileStream fileStreamIn = new FileStream(ZipFile, FileMode.OpenOrCreate))
                    {
                        BinaryReader binFlReader = new BinaryReader(fileStreamIn);
                        // The whole archive is read into memory; its length is cast to int, so it
                        // must fit in that range.
                        byte[] data = binFlReader.ReadBytes((int)fileStreamIn.Length);
                        // Extraction runs from the in-memory copy while the file is still open.
                        DecompressToBytes(data, OutputDirectory);
                        binFlReader.Close();
                        binFlReader = null;
                        fileStreamIn.Close();
                    }
                }
            }
            catch (Exception err)
            {
                DMEventLog.WriteEvent("DecompressZip Error " + err.ToString() + "\nStackTrace: " + err.StackTrace, System.Diagnostics.EventLogEntryType.Error);
                bflags = false;
            }
            return bflags;
        }

        /// <summary>
        /// Writes each zip entry's data to a file under OutputDirectory in 32 KB chunks. An entry
        /// whose resolved path leaves the folder throws InvalidDataException from GetEntryPath,
        /// which DecompressZip turns into false. Files written before that point stay on disk.
        /// </summary>
        private void DecompressToBytes(byte[] data, string OutputDirectory)
        {
            // ZipStrings.CodePage is a static SharpZipLib setting, so it also applies to every
            // other zip operation in the process.
            ICSharpCode.SharpZipLib.Zip.ZipStrings.CodePage = 437; // This fixes non-ASCII filename problems.

            using (ICSharpCode.SharpZipLib.Zip.ZipInputStream inStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new MemoryStream(data)))
            {
                ICSharpCode.SharpZipLib.Zip.ZipEntry entry = null;
                byte[] bufferTemp = new byte[32768];
                // GetNextEntry positions the stream at the next entry's data, and Read returns 0
                // at its end, so the inner loop copies exactly one entry.
                while ((entry = inStream.GetNextEntry()) != null)
                {
                    int size = 0;

                    string entryPath = GetEntryPath(OutputDirectory, entry.Name);

                    // FileMode.Create replaces an existing file of the same name.
                    using (FileStream inFileStream = new FileStream(entryPath, FileMode.Create))
                    {
                        while ((size = inStream.Read(bufferTemp, 0, bufferTemp.Length)) > 0)
                        {
                            inFileStream.Write(bufferTemp, 0, size);
                        }
                        inFileStream.Flush();
                        inFileStream.Close();
                    }
                }
                bufferTemp = null;
                inStream.Close();
            }

        }

        /// <summary>
        /// Resolves an entry name against the output folder and accepts it only if the full path
        /// stays inside that folder. For example, with "C:\T\", "a.dll" gives "C:\T\a.dll" and is
        /// accepted, while "..\a.dll" resolves to "C:\a.dll" and throws.
        /// </summary>
        private static string GetEntryPath(string outputDirectory, string entryName)
        {
            // A separator is appended to the base so that a sibling such as "C:\T2\x" cannot pass
            // a prefix check against "C:\T".
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(outputDirectory) ? "." : outputDirectory);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;

            // The entry name is appended to the raw output string, which is why callers pass a
            // folder ending in a backslash. With a null or empty folder, the name resolves against
            // the current directory.
            string fullPath = Path.GetFullPath((outputDirectory ?? string.Empty) + entryName);
            // The comparison ignores case, matching how Windows compares paths.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Zip entry lies outside the output directory: " + entryName);

            return fullPath;
        }

    }
}
