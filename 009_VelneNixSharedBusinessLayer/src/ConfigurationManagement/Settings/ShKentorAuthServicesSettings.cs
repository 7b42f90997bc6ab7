using System;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Represents the KentorAuthServicesSettings section of the settings file.
    /// </summary>
    [Serializable]
    [XmlType("KentorAuthServicesSettings")]
    public class ShKentorAuthServicesSettings
    {
        /// <summary>
        /// Gets or sets the KentorIdentityProvider from the settings file
        /// </summary>
        /// <value>The IdentityProvider.</value>
        [XmlElement("KentorIdentityProvider")]
        public ShKentorIdentityProvider IdentityProvider { get; set; }
    }
}
