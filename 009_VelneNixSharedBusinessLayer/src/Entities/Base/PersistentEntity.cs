/*
 * Base class for database-mapped entities that adds reflection-driven mapping, permission-gated
 * persistence, audit trailing and per-entity file storage on top of DbObject. Key, column and
 * virtual column fields are found through attributes on non-public instance fields and cached.
 * Load, Save, Update and Delete pass the [Table] name and those fields to the DbObject base, and
 * the Loaded event copies reader values into the fields and into a Memento snapshot. The
 * constructor subscribes the entity to its own lifecycle and file events, so successful
 * persistence and file operations end in handlers that write audit records through
 * StaticProxy.AuditTrailManager when the type's AuditableEntityAttribute enables that action. File
 * operations go to StaticProxy.FileManager in a directory built from a FilePathAttibute and
 * UniqueId, and failure results are turned into localized validation messages.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Comparers;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.StorageManagers.EventArguments;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
    /// <summary>
    /// Implementation of the IPersistentModel interface, which represents an implementation of an object
    /// that can be persisted.
    /// </summary>
    public abstract class PersistentEntity : DbObject, IDisposable, ICacheable
    {
        /// <summary>
        /// Signature shared by the four file events: the sender is the entity, and the
        /// FileEventArgs describe the file, its directory and the operation.
        /// </summary>
        public delegate void FileUploaded(object sender, FileEventArgs args);

        public delegate void FileDeleted(object sender, FileEventArgs args);

        public delegate void FileDownloaded(object sender, FileEventArgs args);

        public delegate void FileMoved(object sender, FileEventArgs args);

        #region Constants

        /// <summary>
        /// Format applied to each key value in turn, writing the value followed by the separator.
        /// </summary>
        private const string UNIQUE_KEY_FORMAT = "{0}_";
        private const char UNIQUE_KEY_SEPARATOR = '_';
        protected const string WRONG_NUMBER_OF_PARAMETERS = "Wrong number of parameters!";

        #endregion

        #region Fields

        /// <summary>
        /// Set from the ObjectChangeArguments of every lifecycle callback and by both
        /// reader-mapping methods, so it reflects the last store operation this instance saw.
        /// </summary>
        private bool exists;
        /// <summary>
        /// Holds only the last value the UniqueId getter computed; the getter rebuilds the string
        /// on every read instead of returning this field.
        /// </summary>
        private string uniqueId;
        /// <summary>
        /// Lazy caches filled on first access by the matching properties; the TableAttribute setter
        /// can also replace its cache directly.
        /// </summary>
        private TableAttribute tableAttribute;
        private AuditableEntityAttribute auditableEntityAttribute;
        /// <summary>
        /// These hold deferred LINQ queries, so each enumeration runs the reflection scan again and
        /// builds new identifier objects even after the field is set.
        /// </summary>
        private IEnumerable<FieldIdentifier> keyFields;
        private IEnumerable<FieldIdentifier> columnFields;
        private IEnumerable<FieldIdentifier> virtualColumnFields;
        private IEnumerable<PropertyIdentifier> exportableProperties;
        /// <summary>
        /// Stays AuditableAction.None until a caller sets AuditAction or a callback fills it in.
        /// The callbacks only fill it while it is None and never reset it, so whatever value it
        /// holds is reused by every later audit record written for this instance.
        /// </summary>
        private AuditableAction auditAction;

        /// <summary>
        /// Starts true; EnableAuditTrail can turn it off, but auditing also needs an
        /// AuditableEntityAttribute on the concrete type.
        /// </summary>
        private bool isAuditTrailEnabled = true;
        /// <summary>
        /// When non-empty, the create, update and delete callbacks pass this text to the audit
        /// manager instead of letting the manager build its own message.
        /// </summary>
        private string auditMessage;
        /// <summary>
        /// Snapshot instance filled by MapFieldsToReader with the same loaded values as this one,
        /// and cleared by Dispose.
        /// </summary>
        private PersistentEntity memento;
        private string lastAuditTrailMessage;

        /// <summary>
        /// Filled once, on the first read of AuditTrail, and reused afterward.
        /// </summary>
        private ShAuditTrailCollection auditTrail;

        #endregion

        #region Events

        /// <summary>
        /// The constructor subscribes this instance's own audit handlers to these events, so
        /// raising one both notifies outside listeners and records the file operation in the audit
        /// trail.
        /// </summary>
        public event FileUploaded FileUpload;
        public event FileDeleted FileDelete;
        public event FileDownloaded FileDownload;
        public event FileMoved FileMove;

        #endregion

        #region Properties

        /// <summary>
        /// Boolean flag for determining whether or not the object is persisted.
        /// </summary>
        public bool Exists
        {
            // False on a new instance until a load, create or update reports the row as present; a
            // delete that reports the row gone sets it back to false.
            get
            {
                return this.exists;
            }
        }

        /// <summary>
        /// The table attribute to which the class is mapped.
        /// </summary>
        public TableAttribute TableAttribute
        {
            // Read by every Load, Save, Update and Delete. The first read calls GetTableAttribute,
            // which throws if the concrete type has no [Table] attribute. A value assigned through
            // the setter replaces the cached one and is used instead of the declared attribute.
            get
            {
                if (this.tableAttribute == null)
                {
                    this.tableAttribute = this.GetTableAttribute();
                }
                return this.tableAttribute;
            }
            set
            {
                this.tableAttribute = value;
            }
        }

        /// <summary>
        /// Web url of the current entity.
        /// </summary>
        public string Url
        {
            get
            {
                // Returns null when the type has no UrlPathAttribute. No separator is inserted
                // between RootUrl and the path, so RootUrl must end with one: a root R ending in a
                // slash, Path "orders" and UniqueId "5_7" give R followed by "orders/5_7".
                var urlPathAttibute = this.GetUrlPathAttribute();
                if (urlPathAttibute == null)
                {
                    return null;
                }
                else
                {
                    return string.Format("{0}{1}/{2}",
                        ShClientApplicationSettings.Instance.GeneralSettings.RootUrl,
                        urlPathAttibute.Path,
                        this.UniqueId);
                }
            }
        }

        /// <summary>
        /// Web url of the current entity.
        /// </summary>
        public string UrlWithoutRoot
        {
            get
            {
                // Same as Url without the configured root: Path "orders" and UniqueId "5" give
                // "orders/5".
                var urlPathAttibute = this.GetUrlPathAttribute();
                if (urlPathAttibute == null)
                {
                    return null;
                }
                else
                {
                    return string.Format("{0}/{1}",
                        urlPathAttibute.Path,
                        this.UniqueId);
                }
            }
        }

        /// <summary>
        /// Path of the directory where files of the current entity are stored.
        /// </summary>
        public string FilePath
        {
            get
            {
                // Null when the type has no FilePathAttibute. Otherwise it combines the
                // application root path, the attribute's Path and UniqueId, so the file methods
                // below each work in a directory tied to this entity's key values.
                var filePathAttibute = this.GetFilePathAttribute();
                if (filePathAttibute == null)
                {
                    return null;
                }
                return Path.Combine(ShPathSettings.GetRootPath(), filePathAttibute.Path, this.UniqueId);
            }
        }

        /// <summary>
        /// Maximal number of files of the current entity.
        /// </summary>
        public int MaximalNumberOfFiles
        {
            get
            {
                // A positive application-wide MaximumAllowedNumberOfFiles overrides the per-type
                // value. A setting of 10 yields 10 whatever the attribute says, while a setting of
                // 0 or below falls back to the attribute's MaximalNumberOfFiles. Types without a
                // FilePathAttibute get -1, which the UploadFile overloads pass on to the file
                // manager.
                var filePathAttibute = this.GetFilePathAttribute();
                if (filePathAttibute == null)
                {
                    return -1;
                }
                return ShClientApplicationSettings.Instance.MaximumAllowedNumberOfFiles > 0 ? ShClientApplicationSettings.Instance.MaximumAllowedNumberOfFiles : filePathAttibute.MaximalNumberOfFiles;
            }
        }

        /// <summary>
        /// Instance of the AuditableAttribute for the current instance.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public AuditableEntityAttribute AuditableEntityAttribute
        {
            get
            {
                // A missing attribute is not cached, so for non-auditable types the lookup repeats
                // on every access and IsAuditTrailEnabled stays false.
                if (this.auditableEntityAttribute == null)
                {
                    this.auditableEntityAttribute = this.GetAuditTrailAttribute();
                }
                return this.auditableEntityAttribute;
            }
            set
            {
                this.auditableEntityAttribute = value;
            }
        }

        /// <summary>
        /// Collection of column fields for the current instance.
        /// </summary>
        public IEnumerable<FieldIdentifier> ColumnFields
        {
            get
            {
                // Fields marked with ColumnAttribute are the values sent by Update, Save and
                // Delete, and the reader mapping matches each ColumnAttribute.Name against the
                // result-set column names.
                if (this.columnFields == null)
                {
                    this.columnFields = this.GetAllFieldsMarkedWithAttribute(typeof(ColumnAttribute));
                }

                return this.columnFields;
            }
        }

        /// <summary>
        /// Gets the name of the display attribute for the current object.
        /// </summary>
        public virtual string ReferenceAttributeDisplayName
        {
            get
            {
                // Empty by default; derived types can override it to supply a display name.
                return string.Empty;
            }
        }

        /// <summary>
        /// Collection of fields, that can be exported.
        /// </summary>
        public IEnumerable<PropertyIdentifier> ExportableProperties
        {
            get
            {
                // Entries come from public instance properties carrying ExportableAttribute, each
                // paired with that attribute. MapExportablePropertiesToReader reads values in the
                // order this property yields them.
                if (this.exportableProperties == null)
                {
                    this.exportableProperties = this.GetAllPropertiesMarkedWithAttribute(typeof(ExportableAttribute));
                    return this.exportableProperties.OrderBy(@field => ((ExportableAttribute)@field.Attribute).OrderNumber);
                }

                return this.exportableProperties;
            }
        }

        /// <summary>
        /// Collection of key fields for the current instance.
        /// </summary>
        public IEnumerable<FieldIdentifier> KeyFields
        {
            get
            {
                // Fields marked with KeyAttribute. The order reflection returns them in fixes the
                // order of values in UniqueId, and these are the keys the parameterless Load, Save
                // and Delete pass to the base class.
                if (this.keyFields == null)
                {
                    this.keyFields = this.GetAllFieldsMarkedWithAttribute(typeof(KeyAttribute));
                }

                return this.keyFields;
            }
        }

        /// <summary>
        /// Collection of virtual column fields for the current instance.
        /// </summary>
        public IEnumerable<FieldIdentifier> VirtualColumnFields
        {
            get
            {
                // Filled from the reader like column fields but, unlike ColumnFields, not handed
                // to Update, Save or Delete, so their values are only ever read from the store.
                if (this.virtualColumnFields == null)
                {
                    this.virtualColumnFields = this.GetAllFieldsMarkedWithAttribute(typeof(VirtualColumnAttribute));
                }

                return this.virtualColumnFields;
            }
        }

        /// <summary>
        /// Implementation of the Unique ID property.
        /// </summary>
        public override string UniqueId
        {
            get
            {
                // Rebuilt on every read from the current key values, so it changes whenever a key
                // field changes. Every key field must hold a non-null value, because ToString is
                // called on each one.
                var sb = new StringBuilder();
                foreach (var keyField in this.KeyFields)
                {
                    sb.Append(string.Format(PersistentEntity.UNIQUE_KEY_FORMAT, keyField.Field.GetValue(this).ToString()));
                }
                // Trim removes the separator from both ends of the whole string, so keys 5 and 7
                // give "5_7_" and then "5_7".
                this.uniqueId = sb.ToString().Trim(PersistentEntity.UNIQUE_KEY_SEPARATOR);

                return this.uniqueId;
            }
        }

        /// <summary>
        /// Action that will be taken during any audit trail message record.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public AuditableAction AuditAction
        {
            get
            {
                return this.auditAction;
            }
            set
            {
                this.auditAction = value;
            }
        }

        /// <summary>
        /// Message associated with any audit trail message record.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string AuditMessage
        {
            get
            {
                return this.auditMessage;
            }
            set
            {
                this.auditMessage = value;
            }
        }

        /// <summary>
        /// Last message that was recored as an audit trail.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string LastAuditTrailMessage
        {
            get
            {
                return this.lastAuditTrailMessage;
            }
            set
            {
                this.lastAuditTrailMessage = value;
            }
        }

        /// <summary>
        /// This is the value that is displayed to the end user.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual string UserReadableId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Boolean flag that determines if the current object is marked to be tracked by the audit
        /// trail
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsAuditTrailEnabled
        {
            get
            {
                // Needs both the instance switch and a type-level AuditableEntityAttribute. The
                // per-action flags below test this first, and the && short-circuit stops them from
                // reading the attribute when it is null.
                return this.isAuditTrailEnabled && this.AuditableEntityAttribute != null;
            }
        }

        /// <summary>
        /// Each per-action flag combines IsAuditTrailEnabled with one switch on the type's
        /// AuditableEntityAttribute. The create, update and delete callbacks and the four file
        /// handlers each check their own flag before writing a record.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsCreateAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsCreateEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsCommentAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsCommentEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsUpdateAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsUpdateEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsArchiveAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsArchiveEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDeleteAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsDeleteEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFileUploadedAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsFileUploadEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFileDownloadAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsFileDownloadEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFileDeletedAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsFileDeleteEnabled;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsFileMovedAuditTrailEnabled
        {
            get
            {
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsFileMovedEnabled;
            }
        }

        /// <summary>
        /// Gets an object list of loaded <see cref="ShAuditTrail"/>s based on the current IsAuditEnabled
        /// object's value and the value of the AuditableAttribute
        /// </summary>
        public ShAuditTrailCollection AuditTrail
        {
            get
            {
                // Returns null rather than an empty collection when auditing is off for this
                // instance or this type.
                if (!this.IsAuditTrailEnabled)
                    return null;
                // This cast assumes the entity implements ISinglePrimaryKeyEntity. An auditable
                // entity without it throws a NullReferenceException here. Loaded on first use and
                // kept, so a reload refreshes this same collection.
                if (this.auditTrail == null)
                {
                    this.auditTrail = new ShAuditTrailCollection(ShAuditTrailCollection.Filter.ByEntityTypeAndEntityId,
                        this.AuditableEntityAttribute.EntityType,
                        (this as ISinglePrimaryKeyEntity).Id, null, null, null);
                    this.auditTrail.Load();
                }
                return this.auditTrail;
            }
        }

        /// <summary>
        /// Boolean flag representing whether or not the object should be an email notify object.
        /// </summary>
        public bool IsEmailNotifyEnabled
        {
            get
            {
                // Needs auditing enabled as well as the attribute's IsNotifyEnabled, so turning
                // the audit trail off with EnableAuditTrail also turns this off.
                return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsNotifyEnabled;
            }
        }

        /// <summary>
        /// Object of the same type as the current instance that represents a snapshot of the state before the modification
        /// </summary>
        public PersistentEntity Memento
        {
            get
            {
                return this.memento;
            }
            // Callers may replace the snapshot, but MapFieldsToReader overwrites it with a fresh
            // instance on every load.
            set
            {
                this.memento = value;
            }
        }
        #endregion

        #region Communication

        /// <summary>
        /// Enables or disables auditing of the the current instance.
        /// </summary>
        /// <param name="enable">New audit trailing status.</param>
        public void EnableAuditTrail(bool enable)
        {
            // Changes every Is...AuditTrailEnabled flag, AuditTrail and IsEmailNotifyEnabled at
            // once. It cannot enable auditing for a type that lacks AuditableEntityAttribute.
            this.isAuditTrailEnabled = enable;
        }

        #endregion

        #region Metadata

        private AuditableEntityAttribute GetAuditTrailAttribute()
        {
            // Looks the attribute up on the runtime type, so a derived class's own declaration is
            // used; returns null when the type has none.
            if(Attribute.GetCustomAttribute(this.GetType(), typeof(AuditableEntityAttribute)) == null)
            {
                return null;
            }
            return (AuditableEntityAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(AuditableEntityAttribute));
        }

        #endregion

        #region Constructors

        public PersistentEntity()
        {
            // Subscribes this instance to its own DbObject lifecycle events and file events, which
            // is how persistence and file operations reach the audit handlers. Dispose removes the
            // lifecycle subscriptions and three of the file subscriptions.
            this.Loaded += new ObjectLoaded(this.PersistentEntity_Loaded);
            this.Created += new ObjectUpdated(this.PersistentEntity_Created);
            this.Updated += new ObjectUpdated(this.PersistentEntity_Updated);
            this.Deleted += new ObjectUpdated(this.PersistentEntity_Deleted);

            this.FileUpload += PersistentEntity_FileUploaded;
            this.FileDelete += PersistentEntity_FileDeleted;
            this.FileDownload += PersistentEntity_FileDownloaded;
            this.FileMove += PersistentEntity_FileMoved;
        }

        #endregion

        #region File Operations

        public virtual void PersistentEntity_FileDownloaded(Object sender, FileEventArgs args)
        {
            // Audits only when an audit manager is configured and the type enables download
            // auditing. An AuditAction already set is kept; otherwise DownloadFile is recorded.
            // The message is a localized template filled with the file name and the current user's
            // full name, so StaticProxy.UserManager.CurrentUser must be available whenever this
            // runs.
            if (StaticProxy.AuditTrailManager != null && this.IsFileDownloadAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.DownloadFile;
                }
                var message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentDownloaded_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                StaticProxy.AuditTrailManager.Audit(this, message, this.auditAction);
            }
        }

        public virtual void PersistentEntity_FileDeleted(Object sender, FileEventArgs args)
        {
            // Same pattern as the download handler, with DeleteFile as the default action and the
            // deleted-document template.
            if (StaticProxy.AuditTrailManager != null && this.IsFileDeletedAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.DeleteFile;
                }
                var message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentDeleted_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                StaticProxy.AuditTrailManager.Audit(this, message, this.auditAction);
            }
        }

        public virtual void PersistentEntity_FileMoved(Object sender, FileEventArgs args)
        {
            // Same pattern, with MoveFile as the default action. ChangeAttachmentStatus is the
            // only method here that raises FileMove, so this records attachment-status changes.
            if (StaticProxy.AuditTrailManager != null && this.IsFileMovedAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.MoveFile;
                }
                var message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentMoved_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                StaticProxy.AuditTrailManager.Audit(this, message, this.auditAction);
            }
        }

        public virtual void PersistentEntity_FileUploaded(Object sender, FileEventArgs args)
        {
            // UploadFile is the default action. When the FileEventArgs reports IsUpdated, the
            // updated-document template replaces the uploaded one, so replacing an existing file
            // is worded as an update while still recorded under the upload action.
            if (StaticProxy.AuditTrailManager != null && this.IsFileUploadedAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.UploadFile;
                }
                var message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentUploaded_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                if (args.IsUpdated)
                {
                    message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentUpdated_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                }
                StaticProxy.AuditTrailManager.Audit(this, message, this.auditAction);
            }
        }

        #endregion

        #region Callback

        private void PersistentEntity_Deleted(object sender, ObjectChangeArguments args)
        {
            // Records the existence the base class reports. Only when the row is reported gone
            // does it audit, using AuditMessage when set and otherwise letting the manager build
            // the text, and then it calls Dispose, which detaches the lifecycle handlers and
            // clears the Memento.
            this.exists = args.Exists;

            //Auditing
            if (!this.exists)
            {
                if (StaticProxy.AuditTrailManager != null && this.IsDeleteAuditTrailEnabled)
                {
                    if (this.auditAction == AuditableAction.None)
                    {
                        this.auditAction = AuditableAction.Delete;
                    }
                    if (!string.IsNullOrEmpty(this.auditMessage))
                    {
                        StaticProxy.AuditTrailManager.Audit(this, this.auditMessage, this.auditAction);
                    }
                    else
                    {
                        StaticProxy.AuditTrailManager.Audit(this, this.auditAction);
                    }
                }
                this.Dispose();
            }
        }

        private void PersistentEntity_Updated(object sender, ObjectChangeArguments args)
        {
            // Audits only when the update leaves the row existing and update auditing is enabled,
            // with Update as the default action when none is set.
            this.exists = args.Exists;

            if (StaticProxy.AuditTrailManager != null && this.exists && this.IsUpdateAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.Update;
                }
                if (!string.IsNullOrEmpty(this.auditMessage))
                {
                    StaticProxy.AuditTrailManager.Audit(this, this.auditMessage, this.auditAction);
                }
                else
                {
                    StaticProxy.AuditTrailManager.Audit(this, this.auditAction);
                }
            }
        }

        private void PersistentEntity_Created(object sender, ObjectChangeArguments args)
        {
            // Same as the update callback but gated by IsCreateAuditTrailEnabled and defaulting to
            // the Create action. exists is taken from the arguments before the check, so an insert
            // that reports no row writes no audit record.
            this.exists = args.Exists;

            //Auditing
            if (StaticProxy.AuditTrailManager != null && this.exists && this.IsCreateAuditTrailEnabled)
            {
                if (this.auditAction == AuditableAction.None)
                {
                    this.auditAction = AuditableAction.Create;
                }
                if (!string.IsNullOrEmpty(this.auditMessage))
                {
                    StaticProxy.AuditTrailManager.Audit(this, this.auditMessage, this.auditAction);
                }
                else
                {
                    StaticProxy.AuditTrailManager.Audit(this, this.auditAction);
                }
            }
        }

        private void PersistentEntity_Loaded(object sender, ObjectChangeArguments args)
        {
            // Maps values only when the base reports a found row and supplies a reader; otherwise
            // the fields, the Memento and the exists flag keep their previous values.
            if (args.Exists && args.Reader != null)
            {
                this.MapFieldsToReader(args.Reader, args.Exists);
            }
        }

        #endregion

        #region Populating

        /// <summary>
        /// Main method for loading an object from a persistent store into memory.
        /// </summary>
        /// <returns>A boolean value represting whether or not the load was successful.</returns>
        public virtual bool Load()
        {
            // Permission is checked twice: CanLoad before the store is touched, and AfterLoadCheck
            // after base.Load has completed, so the check can look at loaded values. A false
            // result, meaning nothing was loaded, is returned without the post-load check; a
            // denial at either step throws instead of returning false.
            if (this.CanLoad())
            {
                var result = base.Load(this.TableAttribute.Name, this.KeyFields);
                if (result && !this.AfterLoadCheck())
                {
                    throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
                }

                return result;
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
        }

        /// <summary>
        /// Main method for loading an object from a persistent store into memory.
        /// </summary>
        /// <returns>A boolean value represting whether or not the load was successful.</returns>
        public virtual async Task<bool> LoadAsync(CancellationToken cancellationToken)
        {
            // Async form of Load with the same permission sequence. The token is passed to the
            // base load, while CanLoad and AfterLoadCheck run synchronously around it.
            if (this.CanLoad())
            {
                var result = await base.LoadAsync(this.TableAttribute.Name, this.KeyFields, cancellationToken);
                if (result && !this.AfterLoadCheck())
                {
                    throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
                }

                return result;
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
        }

        /// <summary>
        /// Method for loading object links.
        /// </summary>
        public virtual void LoadLinkedData()
        {
            //Default implementation of the method that can be overridden if the derived classes require special loading conditions.
        }

        /// <summary>
        /// Main method for loading an object from a persistent store into memory.
        /// </summary>
        /// <param name="getMethod">The name of the getMethod that will be invoked.</param>
        /// <param name="args">Parameters that will be passed to the get method.</param>
        /// <returns>A boolean value represting whether or not the load was successful.</returns>
        public virtual bool Load(string getMethod, params KeyValuePair<string, object>[] args)
        {
            // Loads through a named get method with name/value arguments instead of the key
            // fields; the permission checks match the parameterless Load.
            if (this.CanLoad())
            {
                var result =  base.Load(this.TableAttribute.Name, getMethod, args);
                if (result && !this.AfterLoadCheck())
                {
                    throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
                }

                return result;
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
        }

        /// <summary>
        /// Main method for loading an object from a persistent store into memory.
        /// </summary>
        /// <param name="getMethod">The name of the getMethod that will be invoked.</param>
        /// <param name="args">Parameters that will be passed to the get method.</param>
        /// <returns>A boolean value represting whether or not the load was successful.</returns>
        public virtual async Task<bool> LoadAsync(string getMethod, CancellationToken cancellationToken, params KeyValuePair<string, object>[] args)
        {
            // Same checks as the synchronous overload; the load itself goes through the
            // four-argument LoadAsync with the table name first and the token before the
            // arguments.
            if (this.CanLoad())
            {
                var result = await this.LoadAsync(this.TableAttribute.Name, getMethod, cancellationToken, args);
                if (result && !this.AfterLoadCheck())
                {
                    throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
                }

                return result;
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
        }

        #endregion

        #region Modifying

        /// <summary>
        /// Main method for updating an object from a persistent store into memory.
        /// </summary>
        /// <returns>A boolean value represting whether or not the update was successful.</returns>
        public virtual bool Update()
        {
            // ApplyUpdateChanges runs after the permission check and before the values are
            // written, so an override can still adjust fields that are about to be saved. Only
            // ColumnFields are sent; virtual column fields never reach the store.
            if (this.CanUpdate())
            {
                this.ApplyUpdateChanges();
                return base.Update(this.TableAttribute.Name, this.ColumnFields);
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Update, this.GetType().Name);
        }

        /// <summary>
        /// Main method for saving an object from a persistent store into memory.
        /// </summary>
        /// <returns>A boolean value represting whether or not the save was successful.</returns>
        public virtual bool Save()
        {
            // Inserts using both the key and the column fields after ApplyCreateChanges. A denial
            // throws with the Insert action rather than returning false.
            if (this.CanInsert())
            {
                this.ApplyCreateChanges();
                return base.Save(this.TableAttribute.Name, this.KeyFields, this.ColumnFields);
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Insert, this.GetType().Name);
        }

        /// <summary>
        /// Main method for deleteing an object from a persistent store into memory.
        /// </summary>
        /// <returns>A boolean value represting whether or not the delete was successful.</returns>
        public virtual bool Delete()
        {
            // The row is deleted first, and only when that succeeds is the entity's file directory
            // removed through the file manager. Any message from the directory removal turns the
            // result to false even though the row is already gone, so false here does not mean the
            // row still exists.
            if (this.CanDelete())
            {
                this.ApplyDeleteChanges();
                var result = base.Delete(this.TableAttribute.Name, this.KeyFields, this.ColumnFields);
                if (result)
                {
                    List<String> messages = null;
                    StaticProxy.FileManager.DeleteDirectory(this.FilePath, out messages);
                    if (messages != null && messages.Count > 0)
                    {
                        result = false;
                    }
                }
                return result;
            }

            throw new NoPermissionsException(NoPermissionsException.Action.Delete, this.GetType().Name);
        }
        #endregion

        #region Reflection

        /// <summary>
        /// Gets a collection of all properties and attached attribute that are marked with a specific attribute.
        /// </summary>
        /// <param name="attributeType">The attribute type that a property is marked with.</param>
        /// <returns>A collection of the properties and attached attributes.</returns>
        private IEnumerable<PropertyIdentifier> GetAllPropertiesMarkedWithAttribute(Type attributeType)
        {
            return GetAllPropertiesMarkedWithAttribute(this.GetType(), attributeType);
        }

        /// <summary>
        /// Scans public instance properties of the given type, inherited attributes included, and
        /// pairs each with its first matching attribute, so a property with several such attributes
        /// keeps only the first. The query is deferred and runs again on each enumeration.
        /// </summary>
        internal static IEnumerable<PropertyIdentifier> GetAllPropertiesMarkedWithAttribute(Type baseType,
            Type attributeType)
        {
            var properties = from p in baseType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                             let attr = p.GetCustomAttributes(attributeType, true)
                             where attr.Count() > 0
                             select new PropertyIdentifier(p, attr.First());

            return properties;
        }

        /// <summary>
        /// Gets a collection of all fields and attached attribute that are marked with a specific attribute.
        /// </summary>
        /// <param name="attributeType">The attribute type that a field is marked with.</param>
        /// <returns>A collection of the fields and attached attributes.</returns>
        private IEnumerable<FieldIdentifier> GetAllFieldsMarkedWithAttribute(Type attributeType)
        {
            return GetAllFieldsMarkedWithAttribute(this.GetType(), attributeType);
        }

        /// <summary>
        /// Only non-public instance fields are scanned, so a public field marked [Key] or [Column]
        /// is ignored. Like the property scan, it keeps the first matching attribute and returns a
        /// deferred query, which is why the cached KeyFields and ColumnFields re-run reflection
        /// each time they are enumerated.
        /// </summary>
        internal static IEnumerable<FieldIdentifier> GetAllFieldsMarkedWithAttribute(Type baseType, Type attributeType)
        {
            //For each field type hidden in the base type and marked in the right way
            var fields = from p in baseType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                         let attr = p.GetCustomAttributes(attributeType, true)
                         where attr.Count() > 0
                         select new FieldIdentifier(p, attr.First());

            return fields;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Gets the table attribute of the current instance.
        /// </summary>
        /// <returns>The Table attribute of the current instance.</returns>
        internal TableAttribute GetTableAttribute()
        {
            // Throws a plain Exception naming the class instead of returning null, so any
            // persistence call on a type without [Table] fails at once.
            var attr = (TableAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(TableAttribute));

            if (attr == null)
            {
                throw new Exception(string.Format("The TableAttribute for class {0} was not found", this.GetType().Name));
            }

            return attr;
        }

        /// <summary>
        /// Null when absent, which makes Url and UrlWithoutRoot return null.
        /// </summary>
        private UrlPathAttribute GetUrlPathAttribute()
        {
            return (UrlPathAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(UrlPathAttribute));
        }

        /// <summary>
        /// Public so callers can test for file support; a null result makes FilePath null and
        /// MaximalNumberOfFiles -1.
        /// </summary>
        public FilePathAttibute GetFilePathAttribute()
        {
            return (FilePathAttibute)Attribute.GetCustomAttribute(this.GetType().UnderlyingSystemType, typeof(FilePathAttibute));
        }


        /// <summary>
        /// Gets the table attribute for the passed object type.
        /// </summary>
        /// <param name="type">The type of the object that you would like to the table attribute for.</param>
        /// <returns>The table attribute of the current instance.</returns>
        public static TableAttribute GetTableAttribute(Type baseType)
        {
            // Static counterpart for code that has a Type but no instance, with the same exception
            // when the attribute is missing.
            var attr = (TableAttribute)Attribute.GetCustomAttribute(baseType, typeof(TableAttribute));

            if (attr == null)
            {
                throw new Exception(string.Format("The TableAttribute for class {0} was not found", baseType.Name));
            }

            return attr;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Method for maping fields to reader.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        /// <param name="exists">Flag representing existance in the persistent store.</param>
        internal void MapFieldsToReader(IDataReader reader, bool exists)
        {
            // A new instance of the runtime type is created first to act as the snapshot, so the
            // concrete type needs a public parameterless constructor. Creating it also runs the
            // constructor's event subscriptions on the snapshot.
            this.Memento = (PersistentEntity)Activator.CreateInstance(this.GetType());
            using (DataTable schemaTable = reader.GetSchemaTable())
            {
                // Joins each column field to the reader's schema rows by name, ignoring case: a
                // ColumnAttribute named "UserName" matches a result column "USERNAME". Result
                // columns without a field and fields without a column are skipped, so those fields
                // keep their previous values.
                var mapFields = from fi in this.ColumnFields
                                join row in schemaTable.Rows.Cast<DataRow>()
                                    on ((ColumnAttribute)fi.Attribute).Name.ToUpperInvariant() equals row["ColumnName"].ToString().ToUpperInvariant()
                                select new { Field = fi, FieldName = ((ColumnAttribute)fi.Attribute).Name, Value = reader[row["ColumnName"].ToString()] };

                foreach (var mapField in mapFields)
                {
                    // DBNull becomes null on both the live object and the snapshot, so both start
                    // with identical values and the snapshot keeps the loaded state while the live
                    // fields are edited.
                    if (mapField.Value == DBNull.Value)
                    {
                        mapField.Field.Field.SetValue(this, null);
                        mapField.Field.Field.SetValue(this.Memento, null);
                    }
                    else
                    {
                        mapField.Field.Field.SetValue(this, mapField.Value);
                        mapField.Field.Field.SetValue(this.Memento, mapField.Value);
                    }
                }

                // Virtual columns are matched the same way, filling fields that Update and Save
                // never write.
                var mapVirtualFields = from fi in this.VirtualColumnFields
                                       join row in schemaTable.Rows.Cast<DataRow>()
                                       on ((VirtualColumnAttribute)fi.Attribute).Name.ToUpperInvariant() equals row["ColumnName"].ToString().ToUpperInvariant()
                                       select new { Field = fi, FieldName = ((VirtualColumnAttribute)fi.Attribute).Name, Value = reader[row["ColumnName"].ToString()] };

                foreach (var mapField in mapVirtualFields)
                {
                    if (mapField.Value == DBNull.Value)
                    {
                        mapField.Field.Field.SetValue(this, null);
                        mapField.Field.Field.SetValue(this.Memento, null);
                    }
                    else
                    {
                        mapField.Field.Field.SetValue(this, mapField.Value);
                        mapField.Field.Field.SetValue(this.Memento, mapField.Value);
                    }
                }
            }

            // Set only after every field is mapped, and from the caller's flag rather than from
            // anything in the reader.
            this.exists = exists;
        }

        /// <summary>
        /// Method for maping fields to reader.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        /// <param name="exists">Flag representing existance in the persistent store.</param>
        internal void MapFieldsToReaderCollection(IDataReader reader, bool exists)
        {
            // Same mapping as MapFieldsToReader but without creating or filling a Memento, so an
            // instance filled this way keeps its previous snapshot, which is null on a fresh
            // instance.
            using (DataTable schemaTable = reader.GetSchemaTable())
            {
                var mapFields = from fi in this.ColumnFields
                                join row in schemaTable.Rows.Cast<DataRow>()
                                on ((ColumnAttribute)fi.Attribute).Name.ToUpperInvariant() equals row["ColumnName"].ToString().ToUpperInvariant()
                                select new { Field = fi, FieldName = ((ColumnAttribute)fi.Attribute).Name, Value = reader[row["ColumnName"].ToString()] };

                foreach (var mapField in mapFields)
                {
                    if (mapField.Value == DBNull.Value)
                    {
                        mapField.Field.Field.SetValue(this, null);
                    }
                    else
                    {
                        mapField.Field.Field.SetValue(this, mapField.Value);
                    }
                }

                var mapVirtualFields = from fi in this.VirtualColumnFields
                                       join row in schemaTable.Rows.Cast<DataRow>()
                                       on ((VirtualColumnAttribute)fi.Attribute).Name.ToUpperInvariant() equals row["ColumnName"].ToString().ToUpperInvariant()
                                       select new { Field = fi, FieldName = ((VirtualColumnAttribute)fi.Attribute).Name, Value = reader[row["ColumnName"].ToString()] };

                foreach (var mapField in mapVirtualFields)
                {
                    if (mapField.Value == DBNull.Value)
                    {
                        mapField.Field.Field.SetValue(this, null);
                    }
                    else
                    {
                        mapField.Field.Field.SetValue(this, mapField.Value);
                    }
                }
            }

            this.exists = exists;
        }

        internal object[] MapExportablePropertiesToReader()
        {
            // Returns one value per exportable property, read through the property getters in the
            // order ExportableProperties yields them. Nulls are kept, so the array length equals
            // the number of exportable properties.
            var values = from fi in this.ExportableProperties
                         select fi.Property.GetValue(this);

            return values.ToArray();
        }

        /// <summary>
        /// Method implementation for releasing resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches the lifecycle handlers and the upload, delete and download handlers
            // attached in the constructor, then drops the snapshot. It does not reset exists or
            // the cached metadata, and the delete callback calls it after a successful delete.
            this.Loaded -= this.PersistentEntity_Loaded;
            this.Created -= this.PersistentEntity_Created;
            this.Updated -= this.PersistentEntity_Updated;
            this.Deleted -= this.PersistentEntity_Deleted;

            this.FileUpload -= PersistentEntity_FileUploaded;
            this.FileDelete -= PersistentEntity_FileDeleted;
            this.FileDownload -= PersistentEntity_FileDownloaded;

            this.Memento = null;
        }

        #endregion

        #region Send To Persistence Methods

        /// <summary>
        /// Hooks called by Save, Update and Delete after their permission check and before the
        /// database call; they are empty here so derived types can adjust fields first.
        /// </summary>
        protected virtual void ApplyCreateChanges()
        {
        }

        protected virtual void ApplyUpdateChanges()
        {
        }

        protected virtual void ApplyDeleteChanges()
        {
        }

        #endregion

        #region Permissions

        /// <summary>
        /// Gets a flag representing whther the current user can load the specified object.
        /// </summary>
        /// <returns>A flag representing whther the current user can load the specified object.</returns>
        public virtual bool CanLoad()
        {
            // The permission hooks allow everything by default. Each persistence method throws
            // NoPermissionsException when its hook returns false, so an override denies by
            // returning false rather than by throwing.
            return true;
        }

        /// <summary>
        /// Gets a flag representing whther the current user can update the specified object.
        /// </summary>
        /// <returns>A flag representing whther the current user can update the specified object.</returns>
        public virtual bool CanUpdate()
        {
            return true;
        }

        /// <summary>
        /// Gets a flag representing whther the current user can delete the specified object.
        /// </summary>
        /// <returns>A flag representing whther the current user can delete the specified object.</returns>
        public virtual bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Gets a flag representing whther the current user can insert the specified object.
        /// </summary>
        /// <returns>A flag representing whther the current user can insert the specified object.</returns>
        public virtual bool CanInsert()
        {
            return true;
        }

        /// <summary>
        /// Method for post-load checks.
        /// </summary>
        /// <returns>Checks if the current user can see the specifies object after it has loaded it.</returns>
        public virtual bool AfterLoadCheck()
        {
            // Runs only after a load that found a row, so an override can decide from the loaded
            // values; returning false makes every Load overload throw.
            return true;
        }

        #endregion

        #region File Management

        public virtual void RaiseTempFilesUploaded(Guid guidTempFilePath, List<FileMetadata> copiedFiles)
        {
            // Raises FileUpload once per copied file, each pointing at this entity's FilePath, so
            // the upload audit handler writes one record per file. An empty list raises nothing.
            foreach (var file in copiedFiles)
            {
                if (FileUpload != null)
                {
                    FileUpload(this, new FileEventArgs()
                    {
                        FileName = file.FileName,
                        FilePath = FilePath,
                        FileSize = file.FileSize,
                        Operation = FileEventArgs.FileOperation.Upload,
                        IsAttached = file.IsAttached,
                        IsUpdated = file.IsUpdated
                    });
                }
            }
        }

        public virtual FileUploadValidationResult UploadFile(FileMetadata file, out List<String> validationMessages)
        {
            // Hands validation and the write to the file manager with this entity's directory and
            // file limit. FileUpload is raised only on Success, using the name captured before the
            // call; any other result is returned with the manager's messages unchanged.
            string filename = file.FileName;
            validationMessages = new List<string>();
            var result = StaticProxy.FileManager.UploadFile(file, this.FilePath, this.MaximalNumberOfFiles, out validationMessages);

            if (result == FileUploadValidationResult.Success && this.FileUpload != null)
            {
                FileUpload(this, new FileEventArgs()
                {
                    FileName = filename,
                    FilePath = FilePath,
                    FileSize = file.FileSize,
                    Operation = FileEventArgs.FileOperation.Upload,
                    IsAttached = file.IsAttached,
                    IsUpdated = file.IsUpdated
                });
            }

            return result;
        }

        public virtual FileUploadValidationResult UploadFile(string fileContents, string fileName, out FileMetadata fileMetadata, out List<String> validationMessages)
        {
            validationMessages = new List<string>();
            // Uploads raw contents under the given name. The metadata the manager returns supplies
            // the size and flags for the event, which is read only after a Success.
            var result = StaticProxy.FileManager.UploadFile(fileContents, fileName, this.FilePath, this.MaximalNumberOfFiles, out fileMetadata, out validationMessages);

            if (result == FileUploadValidationResult.Success && this.FileUpload != null)
            {
                FileUpload(this, new FileEventArgs()
                {
                    FileName = fileName,
                    FilePath = FilePath,
                    FileSize = fileMetadata.FileSize,
                    Operation = FileEventArgs.FileOperation.Upload,
                    IsAttached = fileMetadata.IsAttached,
                    IsUpdated = fileMetadata.IsUpdated
                });
            }

            return result;
        }

        public static FileUploadValidationResult UploadTempFile(FileMetadata file, Guid guidFilePath, out List<String> validationMessages)
        {
            string filename = file.FileName;
            validationMessages = new List<string>();
            // Static because temp uploads belong to a GUID-named folder rather than to an entity;
            // the manager gets the GUID and the root path and returns its own messages.
            return StaticProxy.FileManager.UploadTempFile(file, guidFilePath, ShPathSettings.GetRootPath(), 5, out validationMessages);
        }

        public virtual FileDeleteValidationResult DeleteFile(string filename, out List<String> validationMessages)
        {
            validationMessages = null;
            var isFileAttached = false;
            // On Success, FileDelete is raised with the attached flag the manager reported. For
            // FileNotExists and Error the manager's messages are replaced by one localized
            // message; any other result keeps the manager's messages.
            var result = StaticProxy.FileManager.DeleteFile(filename, this.FilePath, out isFileAttached, out validationMessages);

            switch (result)
            {
                case FileDeleteValidationResult.Success:
                    if (this.FileDelete != null)
                    {
                        this.FileDelete(this, new FileEventArgs()
                        {
                            FileName = filename,
                            FilePath = FilePath,
                            Operation = FileEventArgs.FileOperation.Delete,
                            IsAttached = isFileAttached
                        });
                    }
                    break;
                case FileDeleteValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), filename));
                    break;
                case FileDeleteValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DeleteDocumentError_Message"));
                    break;
            }

            return result;
        }

        public static FileDeleteValidationResult DeleteTempFile(string filename, Guid guidFilePath, out List<String> validationMessages)
        {
            validationMessages = null;
            var isFileAttached = false;
            // Same message handling as DeleteFile, but no event is raised, since no entity is
            // involved.
            var result = StaticProxy.FileManager.DeleteTempFile(filename, guidFilePath, ShPathSettings.GetRootPath(), out isFileAttached, out validationMessages);

            switch (result)
            {
                case FileDeleteValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), filename));
                    break;
                case FileDeleteValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DeleteDocumentError_Message"));
                    break;
            }

            return result;
        }

        public virtual FileMoveValidationResult CopyFromTempToEntityDirectory(Guid guidFilePath, out List<String> validationMessages)
        {
            validationMessages = null;
            // Guid.Empty means no temp upload took place: it counts as success, with null messages
            // and nothing copied. On Success the copied files are reported through
            // RaiseTempFilesUploaded, so each one is audited as an upload to this entity.
            if (guidFilePath == Guid.Empty)
            {
                return FileMoveValidationResult.Success;
            }

            List<FileMetadata> copiedFiles = new List<FileMetadata>();
            var result = StaticProxy.FileManager.CopyFromTempToEntityDirectory(guidFilePath, ShPathSettings.GetRootPath(), this.FilePath, ref copiedFiles, out validationMessages);
            switch (result)
            {
                case FileMoveValidationResult.Success:
                    this.RaiseTempFilesUploaded(guidFilePath, copiedFiles);
                    break;
                case FileMoveValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FolderDoesNotExist_Message"));
                    break;
                case FileMoveValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_CopyDocumentError_Message"));
                    break;
            }

            return result;
        }

        public virtual FileMoveValidationResult CopyFromTempToEntityDirectory(Guid guidFilePath, string revisionNumber, out List<String> validationMessages)
        {
            validationMessages = null;
            if (guidFilePath == Guid.Empty)
            {
                return FileMoveValidationResult.Success;
            }

            // Files go into a subfolder named by revisionNumber under FilePath, while the raised
            // events still report FilePath itself as the directory.
            var filePath = Path.Combine(this.FilePath, revisionNumber);
            List<FileMetadata> copiedFiles = new List<FileMetadata>();
            var result = StaticProxy.FileManager.CopyFromTempToEntityDirectory(guidFilePath, ShPathSettings.GetRootPath(), filePath, ref copiedFiles, out validationMessages);
            switch (result)
            {
                case FileMoveValidationResult.Success:
                    this.RaiseTempFilesUploaded(guidFilePath, copiedFiles);
                    break;
                case FileMoveValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FolderDoesNotExist_Message"));
                    break;
                case FileMoveValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_CopyDocumentError_Message"));
                    break;
            }

            return result;
        }

        public virtual FileCopyValidationResult CopyFromParentToEntityDirectory(PersistentEntity parent, out List<String> validationMessages, bool removeParentFiles = false)
        {
            validationMessages = null;
            // A null parent is reported as Error with a localized message, without calling the
            // file manager. removeParentFiles is passed through to CopyDirectory, and on Success
            // each copied file raises FileUpload against this entity.
            if (parent == null)
            {
                validationMessages = new List<string>();
                validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_ParentEntityDoesNotExist_Message"));
                return FileCopyValidationResult.Error;
            }

            List<FileMetadata> copiedFiles = new List<FileMetadata>();
            var result = StaticProxy.FileManager.CopyDirectory(parent.FilePath, this.FilePath, ref copiedFiles, out validationMessages, removeParentFiles);
            switch (result)
            {
                case FileCopyValidationResult.Success:
                    foreach (var file in copiedFiles)
                    {
                        if (this.FileUpload != null)
                        {
                            FileUpload(this, new FileEventArgs()
                            {
                                FileName = file.FileName,
                                FilePath = FilePath,
                                FileSize = file.FileSize,
                                Operation = FileEventArgs.FileOperation.Upload,
                                IsAttached = file.IsAttached,
                                IsUpdated = file.IsUpdated
                            });
                        }
                    }
                    break;
                case FileCopyValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FolderDoesNotExist_Message"));
                    break;
                case FileCopyValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_CopyDocumentError_Message"));
                    break;
            }
            return result;
        }

        public virtual FileMoveValidationResult ChangeAttachmentStatus(string fileName, bool isAttached, int maximumAttachmentFilesSize, out List<String> validationMessages)
        {
            validationMessages = null;
            // Changes a file's attached status through the file manager, which also receives
            // maximumAttachmentFilesSize; a breach comes back as DirectorySizeLimitBreached with
            // its own message. On Success FileMove is raised, which the move audit handler
            // records.
            var result = StaticProxy.FileManager.ChangeAttachedStatus(fileName, this.FilePath, isAttached, maximumAttachmentFilesSize, out validationMessages);
            switch (result)
            {
                case FileMoveValidationResult.Success:
                    if (this.FileMove != null)
                    {
                        this.FileMove(this, new FileEventArgs()
                        {
                            FileName = fileName,
                            FilePath = FilePath,
                            Operation = FileEventArgs.FileOperation.Delete,
                            IsAttached = isAttached
                        });
                    }
                    break;
                case FileMoveValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
                    break;
                case FileMoveValidationResult.Error:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_MoveDocumentError_Message"));
                    break;
                case FileMoveValidationResult.DirectorySizeLimitBreached:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DirectorySizeLimitBreached_Message"));
                    break;
            }

            return result;
        }

        public static FileMoveValidationResult ChangeTempAttachedStatus(string fileName, Guid guidFilePath, bool isAttached, int maximumAttachmentFilesSize, out List<String> validationMessages)
        {
            validationMessages = null;
            // Temp-folder form with no event; failure messages are appended to the list the
            // manager returned instead of replacing it.
            var result = StaticProxy.FileManager.ChangeTempAttachedStatus(fileName, guidFilePath, ShPathSettings.GetRootPath(), isAttached, maximumAttachmentFilesSize, out validationMessages);
            switch (result)
            {
                case FileMoveValidationResult.FileNotExists:
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
                    break;
                case FileMoveValidationResult.Error:
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_MoveDocumentError_Message"));
                    break;
                case FileMoveValidationResult.DirectorySizeLimitBreached:
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DirectorySizeLimitBreached_Message"));
                    break;
            }

            return result;
        }

        public virtual async Task<Stream> DownloadFile(string fileName)
        {
            // FileDownload is raised before the stream is requested, so the download is audited
            // whether or not the file manager then finds the file.
            if (this.FileDownload != null)
            {
                this.FileDownload(this, new FileEventArgs()
                {
                    FileName = fileName,
                    FilePath = FilePath,
                    Operation = FileEventArgs.FileOperation.Download
                });
            }
            return await StaticProxy.FileManager.DownloadFile(fileName, this.FilePath);
        }

        public virtual FileDownloadValidationResult DownloadFile(string fileName, out string fullPath, out List<String> validationMessages)
        {
            // A rooted file name, such as one starting with a drive letter or a slash, is refused
            // before the file manager is called, returning AccessForbidden with an empty path.
            if (Path.IsPathRooted(fileName))
            {
                fullPath = string.Empty;
                validationMessages = new List<String>() { StaticProxy.Local.GetString("Shared", "Documents_AccessForbiden_Message") };
                return FileDownloadValidationResult.AccessForbidden;
            }

            var result = StaticProxy.FileManager.DownloadFile(fileName, this.FilePath, out fullPath, out validationMessages);
            // Here the event, and so the audit record, happens only on Success.
            if (result == FileDownloadValidationResult.Success && this.FileDownload != null)
            {
                this.FileDownload(this, new FileEventArgs()
                {
                    FileName = fileName,
                    FilePath = FilePath,
                    Operation = FileEventArgs.FileOperation.Download
                });
            }

            // FileNotExists gets a message naming the file, Success keeps the manager's messages,
            // and every other result gets the generic download error.
            switch (result)
            {
                case FileDownloadValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
                    break;
                case FileDownloadValidationResult.Success:
                    break;
                default:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FileDownloadError_Message"));
                    break;
            }

            return result;
        }

        public static FileDownloadValidationResult DownloadTempFile(string fileName, Guid guidFilePath, out string fullPath, out List<String> validationMessages)
        {
            // Applies the same rooted-name refusal and message mapping as DownloadFile to a file
            // in a GUID-named temp folder, without raising an event.
            if (Path.IsPathRooted(fileName))
            {
                fullPath = string.Empty;
                validationMessages = new List<String>() { StaticProxy.Local.GetString("Shared", "Documents_AccessForbiden_Message") };
                return FileDownloadValidationResult.AccessForbidden;
            }

            var result = StaticProxy.FileManager.DownloadTempFile(fileName, guidFilePath, ShPathSettings.GetRootPath(), out fullPath, out validationMessages);
            switch (result)
            {
                case FileDownloadValidationResult.FileNotExists:
                    validationMessages = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
                    break;
                case FileDownloadValidationResult.Success:
                    break;
                default:
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FileDownloadError_Message"));
                    break;
            }

            return result;
        }

        public virtual List<FileMetadata> GetFiles(out List<String> validationMessages)
        {
            // Lists files in FilePath filtered by the configured allowed file types; the messages
            // come straight from the manager.
            return StaticProxy.FileManager.GetFiles(this.FilePath, ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

        public virtual List<FileMetadata> GetAttachedFiles(out List<String> validationMessages)
        {
            // Same arguments as GetFiles; the file manager decides which files count as attached.
            return StaticProxy.FileManager.GetAttachedFiles(this.FilePath, ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

        public static List<FileMetadata> GetTempFiles(Guid guidFilePath, out List<String> validationMessages)
        {
            // Builds the temp folder path itself from the root, "Temp" and the GUID, and lists it
            // with the same GetFiles call used for entity directories.
            return StaticProxy.FileManager.GetFiles(Path.Combine(ShPathSettings.GetRootPath(), "Temp", guidFilePath.ToString()), ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

        #endregion

        #region Email Methods

        public virtual string GetEmailBody()
        {
            // Email hooks return empty text by default; derived types override them to build
            // notification content.
            return string.Empty;
        }

        public virtual string GetEmailSubject()
        {
            return string.Empty;
        }

        #endregion
    }
}
