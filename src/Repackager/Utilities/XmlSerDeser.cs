/*
 * Reads and writes the repackaged-values file as a List<RepackagedValue> through XmlSerializer.
 * Deserializer strips the "ENCRYPTED" marker and decrypts marked text, fills Nodes, and keeps a
 * separate reader over the same text in decryptedStrings for callers that load it as XML.
 * Serializer writes Nodes back as plain XML and leaves encryption to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;



namespace Repackager.Utilities
{
    /// <summary>
    /// One file entry: a table name, an overwrite flag, and the MatchOn and UpdatedValue parts,
    /// serialized under these property names.
    /// </summary>
    public class RepackagedValue
    {
        #region Constructors & Destructor

        public RepackagedValue() { }
        public RepackagedValue(string table, bool overwrite, MatchOnElement match, UpdateValueElement update)
        {
            _table = table;
            _overwrite = overwrite;
            _matchOn = match;
            _updateValue = update;
        }

        #endregion

        #region Public Properties

        public string Table
        {
            get { return _table; } 
            // Null or empty becomes empty, and other text is trimmed, so " globalSettings " is
            // stored as "globalSettings".
            set { _table = (string.IsNullOrEmpty(value)) ? string.Empty : value.Trim(); } 
        }
        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }
        public MatchOnElement MatchOn
        {
            get { return _matchOn; }
            set { _matchOn = value; }
        }
        public UpdateValueElement UpdatedValue
        {
            get { return _updateValue; }
            set { _updateValue = value; }
        }

        #endregion

        #region Private Fields

        private string _table = string.Empty;
        private bool _overwrite = false;
        private MatchOnElement _matchOn = null;
        private UpdateValueElement _updateValue = null;
        #endregion
    }


    public class XmlSerDeser
    {
        #region constructors & desctructor which will help to Deserialize the XmL
        public XmlSerDeser() { }
        #endregion

        #region variables and Property

        #region Public Nodes List

        /// <summary>
        /// Deserializer replaces this list; callers then add entries and call Serializer.
        /// </summary>
        public List<RepackagedValue> Nodes = new List<RepackagedValue>();
        /// <summary>
        /// Null until Deserializer runs, then an unread reader that callers consume once.
        /// </summary>
        public StringReader decryptedStrings=null;
        #endregion

        #region Private Fields

        /// <summary>
        /// Static, so a change made through RepackagedValuesXmlName is seen by every instance.
        /// </summary>
        private static string _repackagedValuesXml = "xrs.val";

        public static string RepackagedValuesXmlName
        {
            get { return _repackagedValuesXml; }
            set { _repackagedValuesXml = value; }
        }
        #endregion

        #endregion

        #region Deserializer
        /// <summary>
        /// Deserialize from .xrs.val
        /// </summary>
        /// <param name="filePath"></param>
        public void Deserializer(string filePath, bool isAES)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<RepackagedValue>));
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);

            // Reads the whole file and closes it before parsing. A missing file throws here to the
            // caller.
            StreamReader file = new StreamReader(filePath);//path to deserialize

            if (file != null)
            {
                string fileval = file.ReadToEnd();
                file.Close();
                string decryptedStrings = "";
                // Only marked text is decrypted. Unmarked text, such as a file just written by
                // Serializer, is parsed as it stands.
                if (fileval.StartsWith("ENCRYPTED"))
                {
                    fileval = fileval.Replace("ENCRYPTED", "");
                    Crypt crypt = new Crypt();

                    if (isAES)
	                {
                        decryptedStrings = crypt.DecryptString(fileval);
	                }
	                else
	                {
                        decryptedStrings = crypt.decryptString(fileval);
	                }
                }
                else
                {
                    decryptedStrings = fileval;
                }
                this.decryptedStrings = new StringReader(decryptedStrings);
                // Parses from a second reader, so decryptedStrings stays at its start.
                this.Nodes = (List<RepackagedValue>)serializer.Deserialize(new StringReader(decryptedStrings));
            }
        }

        /// <summary>
        /// Serialize to a .xrs.val
        /// </summary>
        /// <param name="filePath"></param>
        public void Serializer(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<RepackagedValue>));

            // Creates or truncates filePath.
            TextWriter textWriter = new StreamWriter(filePath);//path where xrs.val is serialized
            serializer.Serialize(textWriter, this.Nodes);
            textWriter.Close();
        }

        /// <summary>
        /// Empty handlers, so unknown content such as InstallerSettings is skipped without failing
        /// and never reaches Nodes.
        /// </summary>
        private void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
        }

        private void serializer_UnknownAttribute(object sender
                                                , XmlAttributeEventArgs e)
        {
        }

        #endregion
    }
}
