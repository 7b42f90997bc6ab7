/*
 * XML shape of one Kentor identity provider entry. Scalar values are camel-case attributes, and
 * the signing certificate is a nested signingCertificate element.
 */
using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [XmlType("KentorIdentityProvider")]
    public class ShKentorIdentityProvider
    {
        #region Properties

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("entityId")]
        public string EntityId { get; set; }

        [XmlAttribute("signOnUrl")]
        public string SignOnUrl { get; set; }

        [XmlAttribute("metadataLocation")]
        public string MetadataLocation { get; set; }

        /// <summary>
        /// Parsed as an XML boolean, so the attribute must read true, false, 1 or 0; when it is
        /// absent the value is false.
        /// </summary>
        [XmlAttribute("allowUnsolicitedAuthnResponse")]
        public bool AllowUnsolicitedAuthnResponse { get; set; }

        [XmlAttribute("binding")]
        public string Binding { get; set; }

        [XmlElement("signingCertificate")]
        public ShKentorSigningCertificate SigningCertificate { get; set; }

        #endregion
    }
}
