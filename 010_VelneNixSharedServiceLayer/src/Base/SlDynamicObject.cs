/*
 * Wraps a persistent entity of type T as a service-layer object and forwards existence, identity,
 * loading, audit-trail and file operations to it. The entity is held in one field and reached
 * through Target, which creates it on first use if no constructor supplied one. Because of that,
 * each forwarding member works even on a wrapper built without arguments. Disposing the wrapper
 * disposes the entity and clears the field, so a later use of Target creates a fresh, unloaded
 * entity.
 */
namespace VelneNix.Shared.ServiceLayer.Base
{
    #region using directives

    using BusinessLayer.DAL.Base;
    using BusinessLayer.Entities;
    using BusinessLayer.Entities.Base;
    using BusinessLayer.Entities.Interfaces;
    using BusinessLayer.Entities.Metadata;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using BusinessLayer.Objects;
    using StorageManagers.Enums;
    using StorageManagers.Base;
    using ObjectCollections;
    using Objects;

    #endregion

    public abstract class SlDynamicObject<T> : IDisposable, IUniqueEntity
        where T : DynamicPersistentEntity
    {
        /// <summary>
        /// Null until a constructor sets it or Target is first read, and null again after Dispose.
        /// </summary>
        protected internal T targetEntity;

        [Invisible]
        protected internal T Target
        {
            get
            {
                // Created lazily so a wrapper built with the parameterless constructor can still
                // load data.
                if (targetEntity == null)
                    targetEntity = (T)Activator.CreateInstance(typeof(T));

                return targetEntity;
            }
        }

        [Invisible]
        public bool Exists
        {
            get { return Target.Exists; }
        }

        [Invisible]
        public string ObjectUrl
        {
            get { return Target.Url; }
        }

        public SlDynamicObject()
        {
        }

        public SlDynamicObject(int id)
        {
            // Reflection passes id to T's constructor, so T must have a public constructor taking
            // an int or construction throws.
            targetEntity = (T)Activator.CreateInstance(typeof(T), new object[] { id });
        }

        protected internal SlDynamicObject(T targetEntity)
        {
            this.targetEntity = targetEntity;
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            // Managed cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the finalizer path (disposing false) the entity is not touched. Nulling the field
        /// after disposing it makes a second Dispose call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (targetEntity != null)
                {
                    targetEntity.Dispose();
                    targetEntity = null;
                }
            }
        }

        ~SlDynamicObject()
        {
            Dispose(false);
        }

        #endregion

        #region IUniqueEntity Interface

        [Invisible]
        public string UniqueId
        {
            get { return Target.UniqueId; }
        }

        #endregion

        #region Auditable Entity

        [Invisible]
        public bool IsAuditTrailEnabled
        {
            get { return Target.IsAuditTrailEnabled; }
        }

        public virtual bool Load()
        {
            // Both load variants pass Guid.Empty to the entity and return its success flag
            // unchanged.
            return Target.Load(Guid.Empty);
        }

        public virtual async Task<bool> LoadAsync()
        {
            return await Target.LoadAsync(Guid.Empty);
        }

        public virtual void LoadLinkedData()
        {
            Target.LoadLinkedData();
        }

        /// <summary>
        /// Returns null rather than an empty sequence when auditing is off, the entity has no
        /// trail, or a requested reload fails, so callers must check for null. With reload false,
        /// the trail already held in memory is converted without reloading it.
        /// </summary>
        public IEnumerable<ShSlAuditTrail> GetAuditTrail(bool reload = false)
        {
            if (!IsAuditTrailEnabled)
                return null;
            if (Target.AuditTrail == null)
                return null;

            if (!reload)
                return ShSlAuditTrailCollection.FillList(Target.AuditTrail);

            return Target.AuditTrail.Load()
                ? ShSlAuditTrailCollection.FillList(Target.AuditTrail)
                : null;
        }

        /// <summary>
        /// True only when the global audit settings enable email notification and the entity also
        /// has it enabled.
        /// </summary>
        private bool IsEmailNotifyEnabled =>
            BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.AuditTrailSettings.SendEmailNotification &&
            Target.IsEmailNotifyEnabled;

        public void EnableAuditTrail(bool enable)
        {
            Target.EnableAuditTrail(enable);
        }

        protected virtual void ReloadAuditData(BusinessLayer.Audit.Enumeration.AuditableAction action)
        {
        }

        #endregion

        #region IFileSupport Interface

        /// <summary>
        /// The file members forward directly to the entity, which fills the out lists with its
        /// validation messages.
        /// </summary>
        public virtual FileUploadValidationResult UploadFile(FileMetadata file,
            out List<string> validationMessages)
        {
            return Target.UploadFile(file, out validationMessages);
        }

        public virtual FileDeleteValidationResult DeleteFile(string filename, out List<string> validationMessages)
        {
            return Target.DeleteFile(filename, out validationMessages);
        }

        public virtual FileMoveValidationResult ChangeAttachmentStatus(string fileName, bool isAttached,
            int maximumAttachmentFilesSize, out List<string> validationMessages)
        {
            return Target.ChangeAttachmentStatus(fileName, isAttached, maximumAttachmentFilesSize,
                out validationMessages);
        }

        public virtual async Task<Stream> DownloadFile(string filename)
        {
            return await Target.DownloadFile(filename);
        }

        public virtual List<FileMetadata> GetFiles(out List<string> validationMessages)
        {
            return Target.GetFiles(out validationMessages);
        }

        /// <summary>
        /// Returns null for an approval process when attachments for approval are disabled.
        /// Otherwise it returns the entity's attached files and discards the validation messages
        /// the entity reports.
        /// </summary>
        public virtual List<FileMetadata> GetAttachedDocuments(
            bool isAttachmentForApprovalEnabled, bool IsApprovalProcess = false)
        {
            if (IsApprovalProcess && !isAttachmentForApprovalEnabled)
                return null;
            return Target.GetAttachedFiles(out var validationMessages);
        }

        #endregion
    }
}
