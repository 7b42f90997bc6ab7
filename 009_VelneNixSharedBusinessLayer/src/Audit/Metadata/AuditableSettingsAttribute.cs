/*
 * Class-level audit metadata for settings types: a settings type number, Operation flags with only
 * an Update check, and notify, browse and URL values. ShSettingsBase looks up
 * AuditableEntityAttribute, not this type.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Metadata
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AuditableSettingsAttribute : Attribute
    {
        #region Properties
        public int SettingsType { get; set; }

        public AuditableAction Operation { get; set; }
        
        public bool IsNotifyEnabled { get; set; }

        public bool IsBrowsable { get; set; }

        public string UrlTemplate { get; set; }

        #endregion

        #region Constructors

        public AuditableSettingsAttribute()
        {
            Operation = AuditableAction.Reject;
            this.IsNotifyEnabled = false;
            this.IsBrowsable = false;
            // Reads ShConfigurationManager.Instance each time this attribute is constructed, which
            // happens whenever reflection retrieves it.
            this.UrlTemplate = ShConfigurationManager.Instance.General.RootUrl;
        }

        #endregion

        #region Read-Only Properties            

        public bool IsUpdateEnabled
        {
            get { return ((this.Operation & AuditableAction.Update) == AuditableAction.Update); }
        }

        #endregion
    }
}
