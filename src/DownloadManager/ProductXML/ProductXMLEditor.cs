/*
 * Reads a repackaged-values file (plain XML or marked "ENCRYPTED"), checks flags in it or adds
 * entries to it, and writes it back. Each public method first calls XmlSerDeser.Deserializer,
 * which fills a typed Nodes list and also gives a reader over the decrypted text. The text is
 * loaded into an XmlDocument for flag lookups and InstallerSettings edits, while the list is
 * extended and re-serialized when entries are added. Serializer writes only the list, so the
 * writers rebuild InstallerSettings afterwards and then call EncryptFile. Every public method logs
 * its exceptions to the event log and returns without rethrowing.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using Repackager;
using Repackager.Utilities;
using DownloadManager.Properties;


namespace DownloadManager.ProductXML
{
    /// <summary>
    /// Holds no state, so every call reads the file from disk again and sees whatever the previous
    /// call saved.
    /// </summary>
    public class ProductXMLEditor
    {
        public ProductXMLEditor()
        {

        }

        /// <summary>
        /// Appends a ShowEULA element holding "True" or "False" under the single InstallerSettings
        /// element and saves the file. Nothing is written when the file has zero or several
        /// InstallerSettings elements. An existing ShowEULA is not replaced, so repeated calls add
        /// more children. The save writes plain XML without the marker, and Deserializer still
        /// reads that because it decrypts only marked text.
        /// </summary>
        public void EditShowEula(string filePath,bool showEula,bool isAES)
        {
            try
            {
                XmlSerDeser serDeser = new XmlSerDeser();
                serDeser.Deserializer(filePath,isAES);
                XmlDocument xmldoc = new XmlDocument();
                // Deserializer left this reader unread, so Load sees the full decrypted XML.
                xmldoc.Load(serDeser.decryptedStrings);

                XmlNodeList nodes = xmldoc.GetElementsByTagName("InstallerSettings");
                if (nodes.Count == 1)
                {
                    XmlNode installerShowEulaNode = nodes[0];
                    XmlNode newNode = xmldoc.CreateNode(XmlNodeType.Element, "ShowEULA", null);
                    newNode.InnerText = showEula.ToString();
                    installerShowEulaNode.AppendChild(newNode);
                    xmldoc.Save(filePath);
                }
            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("EditShowEula exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }


        }

        /// <summary>
        /// Decides through showEULA whether the EULA is shown. If the file's gs_EnableCPC entry is
        /// true and the gs_EnableCPC argument is false, showEULA becomes true. If both are true,
        /// the incoming showEULA is kept. If the entry is absent, showEULA becomes false. For
        /// example, entry true and argument false appends ShowEULA "True" and saves the file; entry
        /// absent leaves the file untouched.
        /// </summary>
        public void CheckCPCForEULA(string filePath, ref bool showEULA, bool gs_EnableCPC, bool isAES)
        {
            try
            {
                XmlSerDeser serDeser = new XmlSerDeser();
                serDeser.Deserializer(filePath,isAES);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(serDeser.decryptedStrings);

                bool found = CheckXrsForCPC(xmldoc);
                if (found)
                {
                    XmlDocument AUConfigxmldoc = new XmlDocument();
                    // If the DMConfig resource lacks /DownloadManagerConfig/AUCode, InnerText
                    // throws on null and the catch logs it. showEULA then keeps its incoming value
                    // and nothing is saved.
                    AUConfigxmldoc.LoadXml(DownloadManager.Properties.Resources.DMConfig);
                    string AUCode = AUConfigxmldoc.SelectSingleNode("/DownloadManagerConfig/AUCode").InnerText;
                    if (!gs_EnableCPC)
                    {
                        showEULA = true;
                    }

                }
                else
                {
                    showEULA = false;
                }

                // Only a true result is written, so any ShowEULA appended here reads "True".
                if (showEULA)
                {
                    XmlNodeList nodes = xmldoc.GetElementsByTagName("InstallerSettings");
                    if (nodes.Count == 1)
                    {
                        XmlNode installerShowEulaNode = nodes[0];
                        XmlNode newNode = xmldoc.CreateNode(XmlNodeType.Element, "ShowEULA", null);
                        newNode.InnerText = showEULA.ToString();
                        installerShowEulaNode.AppendChild(newNode);
                        xmldoc.Save(filePath);
                    }
                }

            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("EditShoCheckCPCForEULAwEula exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }


        }

        /// <summary>
        /// Does the same test as CheckXrsForGSFlag with the name fixed to gs_enablecpc. Both Value
        /// attributes are lowercased before comparing, so "GS_EnableCPC" with "True" matches. A
        /// matching entry whose UpdatedValue is not true does not stop the loop, so any later
        /// matching true entry still gives true. A matching MatchOn with no UpdatedValue child
        /// throws; the error is logged and false is returned.
        /// </summary>
        private bool CheckXrsForCPC(XmlDocument xmldoc)
        {
            bool found = false;

            try
            {
                XmlNodeList nodes = xmldoc.GetElementsByTagName("RepackagedValue");
                foreach (XmlNode node in nodes)
                {
                    if (node.HasChildNodes)
                    {

                        XmlNode matchOnElement = node.SelectSingleNode("MatchOn");
                        if (matchOnElement != null && matchOnElement.Attributes != null)
                        {
                            XmlAttribute matchAttributeValue = matchOnElement.Attributes["Value"];
                            if (matchAttributeValue != null && string.Equals(matchAttributeValue.Value.ToLower(), "gs_enablecpc"))
                            {
                                XmlNode UpdatedValueElement = node.SelectSingleNode("UpdatedValue");

                                if (UpdatedValueElement.Attributes != null)
                                {
                                    XmlAttribute updateAttributeValue = UpdatedValueElement.Attributes["Value"];
                                    if (updateAttributeValue != null && string.Equals(updateAttributeValue.Value.ToLower(), "true"))
                                    {
                                        found = true;
                                        return found;
                                    }
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("EditShoCheckCPCForEULAwEula exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }

            return found;
        }

        /// <summary>
        /// Sets CDMEnabled from the gs_IsCloudEnabled entry. If reading, decrypting or loading the
        /// file throws, CDMEnabled keeps the value the caller passed in.
        /// </summary>
        public void CheckXrsForCDM(string filePath,ref bool CDMEnabled, bool isAES)
        {
            try
            {
                XmlSerDeser serDeser = new XmlSerDeser();
                serDeser.Deserializer(filePath, isAES);
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(serDeser.decryptedStrings);

                CDMEnabled = CheckXrsForGSFlag(xmldoc,"gs_IsCloudEnabled");          
            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("CheckXrsForCDM exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }           
        }

        /// <summary>
        /// Compares case-insensitively on both sides, so gsName "gs_IsCloudEnabled" matches a
        /// MatchOn Value of "GS_ISCLOUDENABLED". The result is true if any matching entry has
        /// UpdatedValue Value "true" in any casing. It is false when no entry matches or when a
        /// lookup throws and is logged.
        /// </summary>
        private bool CheckXrsForGSFlag(XmlDocument xmldoc,string gsName)
        {
            bool found = false;
            try
            {
                XmlNodeList nodes = xmldoc.GetElementsByTagName("RepackagedValue");
                foreach (XmlNode node in nodes)
                {
                    if (node.HasChildNodes)
                    {

                        XmlNode matchOnElement = node.SelectSingleNode("MatchOn");
                        if (matchOnElement != null && matchOnElement.Attributes != null)
                        {
                            XmlAttribute matchAttributeValue = matchOnElement.Attributes["Value"];
                            if (matchAttributeValue != null && string.Equals(matchAttributeValue.Value.ToLower(), gsName.ToLower()))
                            {
                                XmlNode UpdatedValueElement = node.SelectSingleNode("UpdatedValue");

                                if (UpdatedValueElement.Attributes != null)
                                {
                                    XmlAttribute updateAttributeValue = UpdatedValueElement.Attributes["Value"];
                                    if (updateAttributeValue != null && string.Equals(updateAttributeValue.Value.ToLower(), "true"))
                                    {
                                        found = true;
                                        return found;
                                    }
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("CheckXrsForGSFlag : GSName : '" + gsName + "' exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }

            return found;
        }

        /// <summary>
        /// When OverwriteSetting is set, appends nine globalSettings entries to the list read from
        /// the file, writes the list, restores InstallerSettings and re-encrypts the file. Entries
        /// are appended, not merged, so each call adds another full set alongside the earlier ones.
        /// </summary>
        public void AddProxySettings(string filePath, ProxyData proxyInfo, bool isAES)
        {
            try
            {
                DMEventLog.WriteEvent("AddProxySettings modify config file with proxy info  " + proxyInfo.OverwriteSetting.ToString(), EventLogEntryType.Information);
                if (proxyInfo.OverwriteSetting)
                {
                    XmlSerDeser ser = new XmlSerDeser();
                    ser.Deserializer(filePath, isAES);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(ser.decryptedStrings);
                    // Captured before Serializer runs, because serialization drops
                    // InstallerSettings. The XmlNodeList indexer returns null when no such element
                    // exists, and the null check before re-attaching handles that case.
                    XmlNode installerShowEulaNode = xmldoc.GetElementsByTagName("InstallerSettings")[0];
                    //proxyBypass
                    string Table = "globalSettings";
                    RepackagedValue node1 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyServerHttp", proxyInfo.HttpAddress), new UpdateValueElement("gs_proxyServerHttp", proxyInfo.HttpAddress, "string", ""));
                    RepackagedValue node2 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyServerHttps", proxyInfo.HttpsAddress), new UpdateValueElement("gs_proxyServerHttps", proxyInfo.HttpsAddress, "string", ""));
                    RepackagedValue node3 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyPortHttp", proxyInfo.Httpport), new UpdateValueElement("gs_proxyPortHttp", proxyInfo.Httpport, "string", ""));
                    RepackagedValue node4 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyPortHttps", proxyInfo.Httpsport), new UpdateValueElement("gs_proxyPortHttps", proxyInfo.Httpsport, "string", ""));
                    RepackagedValue node5 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyBypass", proxyInfo.Exceptions), new UpdateValueElement("gs_proxyBypass", proxyInfo.Exceptions, "string", ""));
                    // AuthenticationType is an int, so it is stored as decimal text; for example,
                    // 2 becomes "2".
                    RepackagedValue node6 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyAuthModes", proxyInfo.AuthenticationType.ToString()), new UpdateValueElement("gs_proxyAuthModes", proxyInfo.AuthenticationType.ToString(), "string", ""));
                    RepackagedValue node7 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyUserName", proxyInfo.UserName), new UpdateValueElement("gs_proxyUserName", proxyInfo.UserName, "string", ""));
                    RepackagedValue node8 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyDomain", proxyInfo.Domain), new UpdateValueElement("gs_proxyDomain", proxyInfo.Domain, "string", ""));
                    RepackagedValue node9 = new RepackagedValue(Table, true, new MatchOnElement("gs_proxyPassword", proxyInfo.Password), new UpdateValueElement("gs_proxyPassword", proxyInfo.Password, "string", ""));
                    ser.Nodes.Add(node1);
                    ser.Nodes.Add(node2);
                    ser.Nodes.Add(node3);
                    ser.Nodes.Add(node4);
                    ser.Nodes.Add(node5);
                    ser.Nodes.Add(node7);
                    ser.Nodes.Add(node6);
                    ser.Nodes.Add(node8);
                    ser.Nodes.Add(node9);
                    // From here until EncryptFile, filePath holds plain XML.
                    ser.Serializer(filePath);
                    XmlDocument removeítem
                        = new XmlDocument();
                    removeítem.Load(filePath);
                    // ArrayOfRepackagedValue is the root name XmlSerializer gives a
                    // List<RepackagedValue>. InstallerSettings, when the file had one, is re-attached
                    // under it.
                    XmlNode root = removeítem.SelectSingleNode("ArrayOfRepackagedValue");
                    if (installerShowEulaNode != null)
                        root.AppendChild(removeítem.ImportNode(installerShowEulaNode, true));
                    removeítem.Save(filePath);
                    EncryptFile(filePath, isAES);
                }

            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("AddProxySettings exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }


        }

        /// <summary>
        /// Copies a chargeback code from XDA_MetaData.xml in the startup folder into a
        /// gs_ChargeBackCode entry, rebuilds InstallerSettings and re-encrypts the file. It then
        /// deletes XDA_MetaData.xml from outputDirectory, whether or not the startup copy existed,
        /// unless an earlier step threw.
        /// </summary>
        public void AddAdminDetails(string filePath, string outputDirectory, bool isAES)
        {
            try
            {                
                string xdaMetadataFilePath = Path.Combine(Application.StartupPath, "XDA_MetaData.xml");
                if (File.Exists(xdaMetadataFilePath))
                {
                    string firstName = string.Empty;
                    string lastname = string.Empty;
                    string email = string.Empty;
                    string serialnumber = string.Empty;
                    string password = string.Empty;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(xdaMetadataFilePath);
                    XmlElement root = xmlDoc.DocumentElement;
                    XmlNodeList nodeList = root.SelectNodes(@"/CommandLineInstall/AccountRegistration/Fields/Field");
                    bool skipChargebackcode = false;
                    // A Field with no Key attribute throws here, and so does a Pre_ChargeBackCode
                    // value that Convert.ToBoolean rejects. Either way the outer catch skips the
                    // rest, including the deletion.
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        string nodeKey = nodeList[i].Attributes["Key"].Value;

                        if (nodeKey == "SubAccount_Registration_Key")
                        {                            
                            serialnumber = nodeList[i].Attributes["Value"].Value;
                        }
                        if (nodeKey == "Pre_ChargeBackCode")
                        {
                            skipChargebackcode = Convert.ToBoolean(nodeList[i].Attributes["Value"].Value);                            
                        }
                    }
                    // The key is kept only when Pre_ChargeBackCode is true. Key "ABC" with "True"
                    // stores "ABC"; with "False" or no such field, an empty code is stored.
                    if (!skipChargebackcode)
                    {
                        serialnumber = string.Empty;
                    }

                    DMEventLog.WriteEvent("AddAdminDetails modify config file with admin info  " + serialnumber, EventLogEntryType.Information);
                    XmlSerDeser ser = new XmlSerDeser();
                    ser.Deserializer(filePath, isAES);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(ser.decryptedStrings);
                    // Read before Serializer overwrites the file. The names stay empty when
                    // InstallerSettings or either child is missing.
                    XmlNode installerShowEulaNode = xmldoc.GetElementsByTagName("InstallerSettings")[0];
                   
                    string productNameFromFile = string.Empty;
                    string companyNameFromFile = string.Empty;
                    if (installerShowEulaNode != null)
                    {
                        if (installerShowEulaNode["ProductName"] != null)
                        {
                            productNameFromFile = installerShowEulaNode["ProductName"].InnerText;
                            DMEventLog.WriteEvent("AddAdminDetails ProductName " + productNameFromFile, EventLogEntryType.Information);
                        }
                        if (installerShowEulaNode["CompanyName"] != null)
                        {
                            companyNameFromFile = installerShowEulaNode["CompanyName"].InnerText;
                            DMEventLog.WriteEvent("AddAdminDetails CompanyName " + companyNameFromFile, EventLogEntryType.Information);
                        }

                    }
                    else
                    {
                        DMEventLog.WriteEvent("InstallerSettings Empty ", EventLogEntryType.Information);
                    }                                     

                    string Table = "globalSettings";

                    RepackagedValue node1 = new RepackagedValue(Table, true, new MatchOnElement("gs_name", "gs_ChargeBackCode"), new UpdateValueElement("gs_value", serialnumber, "string", string.Empty));                   
                    ser.Nodes.Add(node1);
                    ser.Serializer(filePath);
                    // Adds back an InstallerSettings holding only ProductName and CompanyName.
                    // Other children of the old element, such as ShowEULA, are not carried over.
                    InstallerAddOns(filePath, productNameFromFile, companyNameFromFile);
                    EncryptFile(filePath, isAES);
                }

                if (Directory.Exists(outputDirectory))
                {
                    bool xdaMetadataExist = File.Exists(outputDirectory + "\\XDA_MetaData.xml");
                    if (xdaMetadataExist)
                    {
                        // Has its own try, so a failed delete is logged separately and does not
                        // reach the outer handler.
                        try
                        {
                            File.Delete(outputDirectory + "\\XDA_MetaData.xml");
                        }
                        catch (Exception ee)
                        {
                            DMEventLog.WriteEvent("Deleting XDA_MetaData.xml after inserting into VAL " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
                        }
                        
                    }
                }


            }
            catch (Exception ee)
            {
                DMEventLog.WriteEvent("AddAdminDetails exception: " + ee.Message + "\nStackTrace: " + ee.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Appends a new InstallerSettings under the root element; empty names give empty elements.
        /// It must run before EncryptFile, because the encrypted text no longer loads as XML.
        /// </summary>
        private static void InstallerAddOns(string filePath, string productNameFromFile, string companyNameFromFile)
        {                   
            XmlDocument removeítem = new XmlDocument();
            removeítem.Load(filePath);

            XmlElement root = removeítem.CreateElement("InstallerSettings");
            XmlElement productName = removeítem.CreateElement("ProductName");
            XmlElement companyName = removeítem.CreateElement("CompanyName");
            
            productName.InnerText = productNameFromFile;
            companyName.InnerText = companyNameFromFile;

            
            root.AppendChild(productName);            
            root.AppendChild(companyName);                        
            removeítem.DocumentElement.AppendChild(root);            
            removeítem.Save(filePath);
        }

        /// <summary>
        /// Rewrites the file as "ENCRYPTED" followed by the encrypted InnerXml, using EncryptString
        /// when isAES is true and encryptString otherwise. Deserializer strips the marker and picks
        /// the matching decrypt call by the same flag, so both sides need the same isAES. The file
        /// must be plain XML here, or Load throws.
        /// </summary>
        private void EncryptFile(string XRSPath, bool isAES)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(XRSPath);
            string encryptedString = string.Empty;
            Crypt crypt = new Crypt();
            
            if (isAES)
	        {
                encryptedString = "ENCRYPTED" + crypt.EncryptString(xmldoc.InnerXml);
	        }
	        else
	        {
                encryptedString = "ENCRYPTED" + crypt.encryptString(xmldoc.InnerXml);
	        }
            using (StreamWriter outputFile = new StreamWriter(XRSPath))
            {
                outputFile.Write(encryptedString);
            }           
        }


    }
}
