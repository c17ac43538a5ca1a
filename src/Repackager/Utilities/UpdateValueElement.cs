/*
 * Describes a column update as a column name, value, type and alternate value, each serialized by
 * XmlSerializer as an XML attribute. Every property setter turns null or empty input into an empty
 * string and trims other input; for example " int " becomes "int".
 */
using System;
using System.Xml.Serialization;

namespace Repackager.Utilities
{
    public class UpdateValueElement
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

        private string _type = string.Empty;
        [XmlAttribute]
        public string Type
        {
            get { return _type; }
            set { _type = (string.IsNullOrEmpty(value)) ? string.Empty : value.Trim(); }
        }

        private string _alternateValue = string.Empty;
        [XmlAttribute]
        public string AlternateValue
        {
            get { return _alternateValue; }
            set { _alternateValue = (string.IsNullOrEmpty(value)) ? string.Empty : value.Trim(); }
        }

        /// <summary>
        /// This is used by the Serializer to create the object
        /// </summary>
        public UpdateValueElement() { }
        /// <summary>
        /// Writes the fields directly rather than through the setters, so arguments are stored
        /// untrimmed and a null stays null; alternateValue is an empty string when omitted.
        /// </summary>
        public UpdateValueElement(string column, string value, string type, string alternateValue = "")
        {
            _columnName = column;
            _value = value;
            _type = type;
            _alternateValue = alternateValue;
        }
    }
}
