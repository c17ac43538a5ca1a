/*
 * Holds a column name and value pair that XmlSerializer reads and writes as XML attributes, with
 * setters that trim input and turn null or empty input into an empty string.
 */
using System;
using System.Xml.Serialization;

namespace Repackager.Utilities
{
    public class MatchOnElement
    {
        [XmlAttribute]
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = (string.IsNullOrEmpty(value)) ? string.Empty : value.Trim(); }
        }
        private string _columnName = string.Empty;

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set { _value = (string.IsNullOrEmpty(value)) ? string.Empty : value.Trim(); }
        }
        private string _value = string.Empty;

        /// <summary>
        /// This is used by the Serializer to create the object
        /// </summary>
        public MatchOnElement() { }
        /// <summary>
        /// Assigns the fields directly rather than through the setters, so arguments are stored
        /// untrimmed and a null stays null.
        /// </summary>
        public MatchOnElement(string column, string value)
        {
            _columnName = column;
            _value = value;
        }
    }
}
