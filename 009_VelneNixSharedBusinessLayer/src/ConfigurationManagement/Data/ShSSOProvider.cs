/*
 * Describes one single sign-on provider entry. The name, provider kind and availability are XML
 * attributes, the API and application values are child elements, and Kentor AuthServices settings
 * are nested inside.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.EntityManagers;
using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [XmlType("SSOProvider")]
    public class ShSSOProvider
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// XmlSerializer writes the enum member's name, so renaming an SSOServiceProvider member
        /// breaks existing files.
        /// </summary>
        [XmlAttribute("Provider")]
        public SSOServiceProvider Provider { get; set; }

        /// <summary>
        /// When absent from the XML, IsAvailable and UseAPIForLogin stay false.
        /// </summary>
        [XmlAttribute("IsAvailable")]
        public bool IsAvailable { get; set; }

        [XmlElement("UseAPIForLogin")]
        public bool UseAPIForLogin { get; set; }

        [XmlElement("ApplicationId")]
        public string ApplicationId { get; set; }

        [XmlElement("ApplicationKey")]
        public string ApplicationKey { get; set; }

        [XmlElement("SubDomain")]
        public string SubDomain { get; set; }

        [XmlElement("APIPath")]
        public string APIPath { get; set; }

        [XmlElement("KentorAuthServicesSettings")]
        public ShKentorAuthServicesSettings KentorAuthServicesSettings { get; set; }
    }
}
