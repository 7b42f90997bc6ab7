using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the VelneNix module settings which includes module visibilities from Config
    /// </summary>
    [Serializable]
    public class ShModulesSettings
    {
        /// <summary>
        /// The settings keys
        /// </summary>
        [XmlArray("ModuleVisiblity")]
        [XmlArrayItem("Module")]
        public List<ShModule> ModuleVisibility { get; set; }
    }
}
