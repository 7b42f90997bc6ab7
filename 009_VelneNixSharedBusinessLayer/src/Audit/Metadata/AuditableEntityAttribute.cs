/*
 * Class-level metadata that marks an entity type for auditing. Operation is a flag set of audited
 * actions, and the IsXEnabled properties test it. The attribute also holds an entity type number,
 * notify and browse switches and a URL template. ShSettingsBase reads this attribute and audits a
 * save only when IsUpdateEnabled is true.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Metadata
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AuditableEntityAttribute : Attribute
    {
        #region Properties
        public int EntityType { get; set; }

        /// <summary>
        /// Combine actions with | in a named argument. Each IsXEnabled property is true only when
        /// every bit of its action's value is present here.
        /// </summary>
        public AuditableAction Operation { get; set; }
        
        public bool IsNotifyEnabled { get; set; }
                
        public bool IsBrowsable { get; set; }

        public string UrlTemplate { get; set; }

        #endregion

        #region Constructors

        public AuditableEntityAttribute()
        {
            // Without a named Operation argument, only IsFileDownloadEnabled is sure to be true.
            Operation = AuditableAction.DownloadFile;
            this.IsNotifyEnabled = false;
            this.IsBrowsable = false;
            // Starts as an empty string, not null.
            this.UrlTemplate = string.Empty;
        }

        #endregion

        #region Read-Only Properties

        public bool IsCreateEnabled
        {
            get { return ((this.Operation & AuditableAction.Create) == AuditableAction.Create); }
        }

        public bool IsCommentEnabled
        {
            get { return ((this.Operation & AuditableAction.Comment) == AuditableAction.Comment); }
        }

        public bool IsUpdateEnabled
        {
            // Checked by ShSettingsBase.SaveAuditTrail before it records a settings update.
            get { return ((this.Operation & AuditableAction.Update) == AuditableAction.Update); }
        }

        public bool IsArchiveEnabled
        {
            get { return ((this.Operation & AuditableAction.Archive) == AuditableAction.Archive); }
        }
        public bool IsDeleteEnabled
        {
            get { return ((this.Operation & AuditableAction.Delete) == AuditableAction.Delete); }
        }

        public bool IsFileUploadEnabled
        {
            get { return ((this.Operation & AuditableAction.UploadFile) == AuditableAction.UploadFile); }
        }

        public bool IsFileDownloadEnabled
        {
            get { return ((this.Operation & AuditableAction.DownloadFile) == AuditableAction.DownloadFile); }
        }

        public bool IsFileDeleteEnabled
        {
            get { return ((this.Operation & AuditableAction.DeleteFile) == AuditableAction.DeleteFile); }
        }

        public bool IsFileMovedEnabled
        {
            get { return ((this.Operation & AuditableAction.MoveFile) == AuditableAction.MoveFile); }
        }

        #endregion
    }
}
