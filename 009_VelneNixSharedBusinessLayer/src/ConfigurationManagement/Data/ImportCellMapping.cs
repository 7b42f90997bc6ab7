/*
 * Describes how one spreadsheet cell is imported: its offset, source and destination names, type,
 * validation, format, width and header text, plus lists of values counted as acceptable or
 * unacceptable. Each scalar property is written as an XML attribute and the two value lists become
 * wrapped child elements, so an instance can be saved and loaded with XmlSerializer.
 * ImportSheetMapping holds a list of these for each sheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [System.Xml.Serialization.XmlType("ImportCellMapping")]
    public class ImportCellMapping
    {
        [System.Xml.Serialization.XmlAttribute("CellIndexOffset")]
        public int CellIndexOffset { get; set; }

        [System.Xml.Serialization.XmlAttribute("Source")]
        public string Source { get; set; }

        [System.Xml.Serialization.XmlAttribute("Destination")]
        public string Destination { get; set; }

        [System.Xml.Serialization.XmlAttribute("CellType")]
        public string CellType { get; set; }

        [System.Xml.Serialization.XmlAttribute("CellValidation")]
        public string CellValidation { get; set; }

        [System.Xml.Serialization.XmlAttribute("CellFormat")]
        public string CellFormat { get; set; }

        [System.Xml.Serialization.XmlAttribute("UseLocalized")]
        public bool UseLocalized { get; set; }

        [System.Xml.Serialization.XmlAttribute("CellWidth")]
        public decimal CellWidth { get; set; }

        [System.Xml.Serialization.XmlAttribute("CellHeader")]
        public string CellHeader { get; set; }

        /// <summary>
        /// Serialized as an AcceptableValues element holding one AcceptableValue element per entry.
        /// Neither constructor creates this list, so it stays null until it is assigned or filled
        /// during deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlArray("AcceptableValues")]
        [System.Xml.Serialization.XmlArrayItem("AcceptableValue")]
        public List<ImportCellSignificantValue> CellAcceptableValues { get; set; }
        
        [System.Xml.Serialization.XmlArray("UnacceptableValues")]
        [System.Xml.Serialization.XmlArrayItem("UnacceptableValue")]
        public List<ImportCellSignificantValue> CellUnacceptableValues { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It builds the object first and then
        /// sets each property from the XML.
        /// </summary>
        public ImportCellMapping()
        {
        }

        /// <summary>
        /// Only the first four arguments are required. Omitted ones default to null strings, a
        /// width of 0 and false for UseLocalized. Neither value list is set here.
        /// </summary>
        public ImportCellMapping(int cellIndexOffset, string source, string destination, string cellType,
            string cellHeader = null, decimal cellWidth = 0M, string cellValidation = null, string cellFormat = null, 
            bool useLocalized = false, bool isReadOnly = false)
        {
            this.CellIndexOffset = cellIndexOffset;
            this.Source = source;
            this.Destination = destination;
            this.CellType = cellType;
            this.CellValidation = cellValidation;
            this.CellFormat = cellFormat;
            this.UseLocalized = useLocalized;
            this.CellWidth = cellWidth;
            this.CellHeader = cellHeader;
        }
    }
}
