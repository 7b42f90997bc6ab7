using System.Xml.Serialization;
namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// Represents a single connction string entry in the connection string settings file.
    /// </summary>
    public class ShConnectionString 
    {
        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [XmlAttribute]
        public string Connection { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute]
        public string Name { get; set; }
    }
}
