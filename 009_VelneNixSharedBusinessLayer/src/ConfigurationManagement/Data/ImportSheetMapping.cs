/*
 * Describes how one worksheet is imported: which sheet to read, where the header, first and last
 * rows lie, whether to stop at an empty row, and an ImportCellMapping for each cell. Code reads
 * the row positions as nullable ints. String properties carry those values to and from XML
 * attributes, because XmlSerializer cannot write a Nullable<int> as an attribute. The two
 * constructors cover two ways to bound the rows: a fixed EndingRow, or EndOnEmptyRow.
 */
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [System.Xml.Serialization.XmlType("ImportSheetMapping")]
    public class ImportSheetMapping
    {
        [System.Xml.Serialization.XmlAttribute("SheetName")]
        public string SheetName { get; set; }

        /// <summary>
        /// This is the XML form of HeaderRow. When HeaderRow is null the getter returns null and
        /// XmlSerializer omits the attribute, and a missing attribute leaves HeaderRow null. A
        /// value such as "3" is parsed by int.Parse to 3, while non-numeric text throws a
        /// FormatException during deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("HeaderRowNumber")]
        public string HeaderRowNumber
        {
            get
            {
                if (this.HeaderRow.HasValue)
                    return this.HeaderRow.Value.ToString();

                return null;
            }
            set
            {
                if (value != null)
                    this.HeaderRow = int.Parse(value);
                else
                    this.HeaderRow = null;
            }
        }

        /// <summary>
        /// Converts StartingRow the same way, so "1" becomes 1 and null stays null.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("StartingRowNumber")]
        public string StartingRowNumber
        {
            get
            {
                if (this.StartingRow.HasValue)
                    return this.StartingRow.Value.ToString();

                return null;
            }
            set
            {
                if (value != null)
                    this.StartingRow = int.Parse(value);
                else
                    this.StartingRow = null;
            }
        }

        /// <summary>
        /// Converts EndingRow the same way. A null or absent attribute leaves EndingRow null.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("EndingRowNumber")]
        public string EndingRowNumber
        {
            get
            {
                if (this.EndingRow.HasValue)
                    return this.EndingRow.Value.ToString();

                return null;
            }
            set
            {
                if (value != null)
                    this.EndingRow = int.Parse(value);
                else
                    this.EndingRow = null;
            }
        }

        [System.Xml.Serialization.XmlAttribute("EndOnEmptyRow")]
        public bool EndOnEmptyRow { get; set; }

        [System.Xml.Serialization.XmlArray("ImportCellMappings")]
        [System.Xml.Serialization.XmlArrayItem("ImportCellMapping")]
        public List<ImportCellMapping> CellMappings { get; set; }

        /// <summary>
        /// Code reads these int? properties directly. XmlIgnore keeps them from being written a
        /// second time next to their string forms.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int? HeaderRow { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int? StartingRow { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int? EndingRow { get; set; }

        /// <summary>
        /// Holds a live NPOI row object, which cannot be serialized, so it is excluded from XML.
        /// Neither constructor sets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IRow EndOnRow { get; set; }

        public ImportSheetMapping() { }

        /// <summary>
        /// Sets a fixed EndingRow and leaves EndOnEmptyRow false. StartingRow defaults to 1.
        /// </summary>
        public ImportSheetMapping(string sheetName, List<ImportCellMapping> cellMappings, int? startingRow = 1, int? endingRow = null, int? headerRow = null)
        {
            this.SheetName = sheetName;
            this.StartingRow = startingRow;
            this.EndingRow = endingRow;
            this.CellMappings = cellMappings;
            this.HeaderRow = headerRow;
        }

        /// <summary>
        /// Leaves EndingRow null and sets EndOnEmptyRow instead, which is true by default.
        /// </summary>
        public ImportSheetMapping(string sheetName, List<ImportCellMapping> cellMappings, int startingRow = 1, bool endOnEmptyRow = true, int? headerRow = null)
        {
            this.SheetName = sheetName;
            this.StartingRow = startingRow;
            this.EndOnEmptyRow = endOnEmptyRow;
            this.CellMappings = cellMappings;
            this.HeaderRow = headerRow;
        }
    }
}
