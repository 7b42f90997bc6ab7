/*
 * Wraps a persistent entity of type T as a service-layer object, and most public members simply
 * forward to that entity for loading, saving, file handling and audit-trail settings. The entity
 * comes from a constructor or is created empty on first access. The protected NotifyOn* methods
 * first check a global configuration switch and the entity's per-action flags. When both allow it,
 * they call the ReloadAuditData hook and then send an audit email synchronously to the configured
 * distribution list. Disposing releases the entity and clears the field, so a later access to
 * Target builds a new empty entity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Email.Emails;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Objects;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Shared.ServiceLayer.Base
{
    public abstract class SlObject<T> : IDisposable, IUniqueEntity
        where T : PersistentEntity
    {
        /// <summary>
        /// Holds the entity until Dispose clears it; it stays null until a constructor sets it or
        /// Target is first read.
        /// </summary>
        protected internal T targetEntity;

        [Invisible]
        protected internal T Target
        {
            [DebuggerStepThrough]
            get
            {
                // The entity is created lazily, which needs a public parameterless constructor on
                // T; without one, Activator throws on the first access.
                if (targetEntity is null)
                {
                    targetEntity = (T)Activator.CreateInstance(typeof(T));
                }

                return targetEntity;
            }
        }

        [Invisible]
        public bool Exists => Target.Exists;

        [Invisible]
        public string ObjectUrl => Target.Url;

        [Invisible]
        public string ObjectUrlWithoutRoot => Target.UrlWithoutRoot;

        public SlObject()
        {
        }

        public SlObject(int id)
        {
            // The entity is built right away through a constructor of T that takes the int id; if
            // T has none, Activator throws here.
            targetEntity = (T)Activator.CreateInstance(typeof(T), id);
        }

        protected internal SlObject(T targetEntity)
        {
            this.targetEntity = targetEntity;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // On the finalizer path disposing is false, so the entity is left alone; it is only
            // released by an explicit Dispose call.
            if (disposing && targetEntity is not null)
            {
                targetEntity.Dispose();
                targetEntity = default;
            }
        }

        ~SlObject()
        {
            Dispose(false);
        }

        [Invisible]
        public string UniqueId => Target.UniqueId;

        [Invisible]
        public bool IsAuditTrailEnabled => Target.IsAuditTrailEnabled;

        public virtual bool Load()
        {
            return Target.Load();
        }

        public virtual async Task<bool> LoadAsync(CancellationToken cancellationToken)
        {
            return await Target.LoadAsync(cancellationToken);
        }

        public virtual void LoadLinkedData()
        {
            Target.LoadLinkedData();
        }

        public virtual bool Update()
        {
            return Target.Update();
        }

        public virtual bool Save()
        {
            return Target.Save();
        }

        public IEnumerable<ShSlAuditTrail> GetAuditTrail(bool reload = false)
        {
            // Returns null, not an empty sequence, when auditing is off, when the entity has no
            // audit trail, or when a reload fails, so callers must check for null.
            if (!IsAuditTrailEnabled)
            {
                return null;
            }

            if (Target.AuditTrail is null)
            {
                return null;
            }

            // Without reload, the audit trail data already held by the entity is used as it is.
            if (!reload)
            {
                return ShSlAuditTrailCollection.FillList(Target.AuditTrail);
            }

            if (Target.AuditTrail.Load())
            {
                return ShSlAuditTrailCollection.FillList(Target.AuditTrail);
            }

            return null;
        }

        /// <summary>
        /// Notification needs both the global SendEmailNotification setting and the entity's own
        /// flag to be true.
        /// </summary>
        private bool IsEmailNotifyEnabled => ShConfigurationManager.Instance.AuditTrailSettings.SendEmailNotification && Target.IsEmailNotifyEnabled;

        protected void NotifyOnCreate()
        {
            if (IsEmailNotifyEnabled && Target.IsCreateAuditTrailEnabled)
            {
                Notify(AuditableAction.Create);
            }
        }

        protected void NotifyOnUpdate()
        {
            // Updates also need a non-blank last audit message, so an update that produced no
            // audit text sends no email.
            if (IsEmailNotifyEnabled && Target.IsUpdateAuditTrailEnabled && !String.IsNullOrWhiteSpace(Target.LastAuditTrailMessage))
            {
                Notify(AuditableAction.Update);
            }
        }

        protected void NotifyOnArchive()
        {
            if (IsEmailNotifyEnabled && Target.IsArchiveAuditTrailEnabled)
            {
                Notify(AuditableAction.Archive);
            }
        }

        protected void NotifyOnDelete()
        {
            if (IsEmailNotifyEnabled && Target.IsDeleteAuditTrailEnabled)
            {
                Notify(AuditableAction.Delete);
            }
        }

        private bool Notify(AuditableAction action)
        {
            // The hook runs before the email is built, so a subclass can refresh the data that
            // ShAuditTrailEmail.Create reads from Target.
            ReloadAuditData(action);

            List<MailAddress> distributionList = new List<MailAddress>();
            foreach (string address in ShConfigurationManager.Instance.AuditTrailSettings.EmailDistributionList)
            {
                // Each configured address is parsed by MailAddress, which throws on a malformed
                // entry, so one bad address stops the email before it is sent.
                distributionList.Add(new MailAddress(address));
            }

            IEmailManager emailManager = StaticProxy.EmailManager;
            // The current user's address goes in its own one-item list, separate from the
            // distribution list, and the other optional arguments are null.
            ShAuditTrailEmail email = ShAuditTrailEmail.Create(Target, action, distributionList, null, null, new List<MailAddress> { new MailAddress(StaticProxy.UserManager.CurrentUser.Email) }, null);

            // The send result is returned, but every NotifyOn* caller ignores it.
            return emailManager.SendEmailSync(email, null, null);
        }

        public void EnableAuditTrail(bool enable)
        {
            Target.EnableAuditTrail(enable);
        }

        /// <summary>
        /// The default does nothing; subclasses override it to reload whatever the audit email
        /// needs for the given action.
        /// </summary>
        protected virtual void ReloadAuditData(AuditableAction action)
        {
        }

        public virtual FileUploadValidationResult UploadFile(FileMetadata file, out List<string> validationMessages)
        {
            return Target.UploadFile(file, out validationMessages);
        }

        public virtual FileDeleteValidationResult DeleteFile(string filename, out List<string> validationMessages)
        {
            return Target.DeleteFile(filename, out validationMessages);
        }

        public virtual FileMoveValidationResult ChangeAttachmentStatus(string fileName, bool isAttached, int maximumAttachmentFilesSize, out List<string> validationMessages)
        {
            return Target.ChangeAttachmentStatus(fileName, isAttached, maximumAttachmentFilesSize, out validationMessages);
        }

        public virtual async Task<System.IO.Stream> DownloadFile(string filename)
        {
            return await Target.DownloadFile(filename);
        }

        public virtual FileDownloadValidationResult DownloadFile(string fileName, out string fullPath, out List<string> validationMessages)
        {
            return Target.DownloadFile(fileName, out fullPath, out validationMessages);
        }

        public virtual List<FileMetadata> GetFiles(out List<string> validationMessages)
        {
            return Target.GetFiles(out validationMessages);
        }

        public virtual List<FileMetadata> GetAttachedDocuments(bool isAttachmentForApprovalEnabled, bool IsApprovalProcess = false)
        {
            // When the caller is in an approval process but attachments for approval are disabled,
            // the method returns null instead of asking the entity.
            if (IsApprovalProcess && !isAttachmentForApprovalEnabled)
            {
                return null;
            }

            // The validation messages from GetAttachedFiles are dropped, and only the file list is
            // returned.
            return Target.GetAttachedFiles(out List<string> validationMessages);
        }
    }
}
