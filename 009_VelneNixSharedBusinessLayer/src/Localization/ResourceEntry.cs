/*
 * Maps an XML document with a "root" element to an array of name/value pairs, one for each "data"
 * element.
 */
using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.Localization
{
	[Serializable()]
	[XmlRoot("root")]
	public class ResourceEntry
	{
		[XmlElement("data")]
		public Data[] Entries { get; set; }
	}

	public class Data
	{
		[XmlAttribute("name")]
		public string Name { get; set; }
		[XmlElement("value")]
		public string Value { get; set; }
	}
}
