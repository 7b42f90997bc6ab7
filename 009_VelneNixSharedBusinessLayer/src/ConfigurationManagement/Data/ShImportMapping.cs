using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// One named import mapping. Name is the attribute used to pick it, and ImportSheetMappings
    /// stays null when the element is absent.
    /// </summary>
    [Serializable]
    [XmlType("ImportMapping")]
    public class ShImportMapping
    {
        /// <summary>
        /// The Name of the Import mapping
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The list of sheet mappings of the import mapping.
        /// </summary>
        [XmlArray("ImportSheetMappings")]
        [XmlArrayItem("ImportSheetMapping")]
        public List<ImportSheetMapping> ImportSheetMappings { get; set; }
    }
}
