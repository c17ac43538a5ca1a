using System;
using System.IO;
using System.Xml.Serialization;

namespace BRITERIO.DB
{
	/// <summary>
	/// Reads the XML strings the Auto Update Web Service answers with
	/// </summary>
	public class ISerialized
	{
		/// <summary>
		/// Read an answer of the web service into an object of the given type
		/// </summary>
		/// <param name="pvXml">XML answer, its root element named as the type</param>
		/// <param name="pvType">Type of the answer</param>
		/// <returns>The answer's object</returns>
		public static object ReadParams(string pvXml, Type pvType)
		{
			XmlSerializer serializer = new XmlSerializer(pvType);
			using(StringReader reader = new StringReader(pvXml))
				return serializer.Deserialize(reader);
		}
	}
}
