using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// Represents an entity that holds name and path.
    /// </summary>
    [Serializable]
    public class ShBasePath
    {
        /// <summary>
        /// Gets or sets the name of the path.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [XmlAttribute]
        public string Path { get; set; }
    }
}
