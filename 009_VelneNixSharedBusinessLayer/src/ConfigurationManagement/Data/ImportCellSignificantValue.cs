using System;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// A cell value an import mapping singles out: accepted (optionally read as ConvertsTo) or
    /// refused. "NULL" stands for an empty cell.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType("ImportCellSignificantValue")]
    public class ImportCellSignificantValue
    {
        [System.Xml.Serialization.XmlAttribute("Value")]
        public string Value { get; set; }

        [System.Xml.Serialization.XmlAttribute("ConvertsTo")]
        public string ConvertsTo { get; set; }
    }
}
