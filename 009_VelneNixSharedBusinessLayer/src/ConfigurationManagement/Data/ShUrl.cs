/*
 * Name and URL pair stored as XML attributes. Required makes DataAnnotations validation reject
 * null, empty or whitespace values.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    public class ShUrl
    {
        [XmlAttribute]
        [Required]
        public string Name { get; set; }

        [XmlAttribute]
        [Required]
        public string Url { get; set; }
    }
}
