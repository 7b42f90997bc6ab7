using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Represents a supported language entry with its name and code.
    /// </summary>
    [Serializable]
    public class ShSupportedLanguage
    {
        /// <summary>
        /// Backing fields for the Name and Code XML attributes. A missing Code attribute leaves 0.
        /// </summary>
        private string name;

        private int code;

        /// <summary>
        /// Gets or sets the name of the language.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the code of the language.
        /// </summary>
        [XmlAttribute]
        public int Code
        {
            get { return code; }
            set { code = value; }
        }
    }
}
