/*
 * Holds the certificate file name read from the fileName attribute of a signingCertificate
 * element.
 */
using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [XmlType("SigningCertificate")]
    public class ShKentorSigningCertificate
    {
        #region Properties

        [XmlAttribute("fileName")]
        public string FileName { get; set; }

        #endregion
    }
}
