/*
 * One module entry in settings XML: a name, visibility flags, its own Guid and its parent's Guid,
 * all serialized as attributes.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    [Serializable]
    [XmlType("Module")]
    public class ShModule
    {
        #region Private Members

        /// <summary>
        /// Both Guids start as Guid.Empty, and a missing attribute leaves that value in place.
        /// </summary>
        private Guid gid = Guid.Empty;
        private Guid parentGid = Guid.Empty;

        #endregion

        #region Properties

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public Boolean Visible { get; set; }

        [XmlAttribute]
        public Guid Gid
        {
            get { return gid; }
            set { gid = value; }
        }

        [XmlAttribute]
        public Guid ParentGid
        {
            get { return parentGid; }
            set { parentGid = value; }
        }

        [XmlAttribute]
        public Boolean ShowIfUnbought { get; set; }

        #endregion
    }
}
