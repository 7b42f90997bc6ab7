using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// Represents a list of type name pairs in the extended properties settings file
    /// </summary>
    [Serializable]
    public class ShAttributeContainerDefinition
    {
        /// <summary>
        /// Undefined container definition
        /// </summary>
        public static readonly ShAttributeContainerDefinition Undefined = new ShAttributeContainerDefinition()
        {
            Name = "Undefined",
            FullTypeName = null,
            IsActive = false
        };

        /// <summary>
        /// Gets or sets the container group type.
        /// </summary>
        /// <value>The type of the group.</value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the Container.
        /// </summary>
        /// <value>The type of the extended property.</value>
        [XmlElement("Type")]
        public string FullTypeName { get; set; }

        /// <summary>
        /// Determines whether this instance is active or not.
        /// </summary>
        /// <value>A boolean value whether the instance is active or not.</value>
        [XmlAttribute("Active")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets Type value.
        /// </summary>
        [XmlIgnore]
        public Type Type
        {
            get
            {
                // Null or empty names return null without a lookup, as for the Undefined
                // definition.
                if(string.IsNullOrEmpty(FullTypeName))
                    return null;

                // Type.GetType returns null when the type cannot be resolved, for example a name
                // that is not assembly-qualified outside the calling assembly or mscorlib.
                return Type.GetType(this.FullTypeName);
            }
        }  
    }

    /// <summary>
    /// Represents a settings entity contained within the ExtendedPropertiesSettings classs that contains a list of extended properties
    /// </summary>
    [Serializable]
    public class ShAttributeContainers
    {
        /// <summary>
        /// The list of attribute container definitions
        /// </summary>
        [XmlArrayItem("Definition")]
        public List<ShAttributeContainerDefinition> Definitions { get; set; }

        /// <summary>
        /// Gets the list of active attribute container definitions
        /// </summary>
        [XmlIgnore]
        public List<ShAttributeContainerDefinition> Active
        {
            // Builds a new list on each read, so changes to it do not affect Definitions. A null
            // Definitions throws.
            get
            {
                return
                    Definitions.Where(container => container.IsActive).
                        ToList();
            }
        }
    }
}
