/*
 * Base class for entities stored in a database table named by a TableAttribute on the runtime
 * type. Their key, column and virtual column fields are found by reflection over attributed
 * non-public fields. Load, Save, Update and Delete first check an overridable Can* method, run an
 * Apply* hook before writes, then pass the table name and field lists to inherited data-access
 * overloads. Handlers attached to the inherited Loaded, Created, Updated and Deleted events copy
 * reader columns into fields, track Exists, and write audit entries from AuditAction and
 * AuditMessage set beforehand. File helpers use a per-entity folder built from FilePathAttibute
 * and UniqueId, and static variants use a Guid-named temporary folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Comparers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
	public abstract class DynamicPersistentEntity : DynamicDbObject, ICacheable, IDisposable
	{
		#region Consts (Public and Private)

		/// <summary>
		/// Each key value is written followed by this separator, and UniqueId trims the separators
		/// left at the ends.
		/// </summary>
		private const	    string				UNIQUE_KEY_FORMAT				= "{0}_";
		private const	    char				UNIQUE_KEY_SEPARATOR			= '_';

		/// <summary>
		/// Message text available to derived classes, as the constant is protected.
		/// </summary>
		protected const		string				WRONG_NUMBER_OF_PARAMETERS		= "Wrong number of parameters!";

		#endregion

		#region Delegates

		/// <summary>
		/// Signatures for the four file events below; each is raised with this entity as sender and
		/// a FileEventArgs naming the file, the entity folder and the operation.
		/// </summary>
		public delegate	void	FileDeleted(object sender, StorageManagers.EventArguments.FileEventArgs args);
        public delegate void FileDownloaded(object sender, StorageManagers.EventArguments.FileEventArgs args);
		public delegate	void	FileMoved(object sender, StorageManagers.EventArguments.FileEventArgs args);
		public delegate	void	FileUploaded(object sender, StorageManagers.EventArguments.FileEventArgs args);

		#endregion

		#region Events Declarations

		/// <summary>
		/// Raised once per file after a successful upload, after a temp-to-entity copy and after a
		/// parent-to-entity copy; each raise site checks for subscribers first, so no handler means
		/// no call.
		/// </summary>
		public	event	FileUploaded								FileUpload;
		/// <summary>
		/// Raised only when the file manager reports a successful delete of an entity file.
		/// </summary>
		public	event	FileDeleted									FileDelete;
		/// <summary>
		/// Raised by the async DownloadFile before the download starts, and by the synchronous
		/// DownloadFile only after a successful result.
		/// </summary>
		public	event	FileDownloaded								FileDownload;
		/// <summary>
		/// Raised when ChangeAttachmentStatus succeeds, with IsAttached set to the requested
		/// status.
		/// </summary>
		public	event	FileMoved									FileMove;

		#endregion		
		
		#region Public Properties

		/// <summary>
		/// Set from the Exists flag of the last Created, Updated or Deleted event and by a
		/// successful MapFieldsToReader; false for a new instance.
		/// </summary>
		public	 bool											Exists
		{
			get	{ return this.exists; }
		}

		/// <summary>
		/// Resolved from the runtime type on first read and then cached; a missing attribute throws
		/// on that read, so every CRUD method fails for an entity without one. The setter lets a
		/// caller replace the cached value.
		/// </summary>
		[XmlIgnore]
        public	 TableAttribute									TableAttribute
		{
			get
			{
				if (tableAttribute == null)
				{
					tableAttribute = GetTableAttribute();
				}	

				return tableAttribute;
			}

			set
			{
				tableAttribute = value;
			}
		}
		
		/// <summary>
		/// Joins the configured root URL, the UrlPathAttribute path and UniqueId; root and path are
		/// concatenated with no separator, so root "R/", path "orders" and keys 12 and 7 give
		/// "R/orders/12_7". Null when the type has no UrlPathAttribute, and rebuilt on each read.
		/// </summary>
		public	 string											Url
		{
			get	
			{
				var result = GetUrlPathAttribute();

				if (result == null)
					return null;

				return string.Format("{0}{1}/{2}",
					ShClientApplicationSettings.Instance.GeneralSettings.RootUrl,
					result.Path,
					UniqueId);
			}
		}

		/// <summary>
		/// Builds the entity's storage folder from root path, attribute path and UniqueId via
		/// Path.Combine; null when the type has no FilePathAttibute. Every instance file helper
		/// uses this value, so the key fields must be set before any file work.
		/// </summary>
		public	 string											FilePath
		{
			get
			{
				var result = GetFilePathAttribute();

				if (result == null)
					return null;

				return Path.Combine(
					ShPathSettings.GetRootPath(),
					result.Path,
					UniqueId);
			}
		}

		/// <summary>
		/// Returns -1 when the type has no FilePathAttibute, otherwise the attribute's limit, which
		/// both instance UploadFile overloads pass to the file manager.
		/// </summary>
		public	 int											MaximalNumberOfFiles
		{
			get
			{
				var result = GetFilePathAttribute();

				if (result == null)
					return -1;

				return result.MaximalNumberOfFiles;
			}
		}
		

		/// <summary>
		/// Read from the runtime type on first access and cached; because null is also the uncached
		/// state, a type without the attribute repeats the lookup on each read and
		/// IsAuditTrailEnabled stays false.
		/// </summary>
		[XmlIgnore]
		public	 AuditableEntityAttribute												AuditableEntityAttribute
		{
			get
			{
				if (auditableEntityAttribute == null)
				{
					auditableEntityAttribute = this.GetAuditTrailAttribute();
				}

				return auditableEntityAttribute;
			}

			set
			{
				auditableEntityAttribute = value;
			}
		}

        /// <summary>
        /// Fields marked with ColumnAttribute, used when mapping rows and passed to update, insert
        /// and delete. The cached object is a deferred LINQ query, so each enumeration reflects
        /// over the fields again.
        /// </summary>
        public	 IEnumerable<FieldIdentifier>					ColumnFields
		{
			get
			{
				if (this.columnFields == null)
				{
					this.columnFields   = GetAllFieldsMarkedWithAttribute(typeof(ColumnAttribute));
				}

				return this.columnFields;
			}
		}

		/// <summary>
		/// Public instance properties marked with ExportableAttribute, ordered by OrderNumber;
		/// MapExportablePropertiesToReader returns values in this same order.
		/// </summary>
		public	 IEnumerable<PropertyIdentifier>	ExportableProperties
		{
			get
			{
				if (exportableProperties == null)
				{
					exportableProperties	= this.GetAllPropertiesMarkedWithAttribute(typeof(ExportableAttribute))
                                                                                        .OrderBy(@field => ((ExportableAttribute) @field.Attribute).OrderNumber);
				}

				return exportableProperties;
			}
		}

		/// <summary>
		/// Fields marked with KeyAttribute; they are passed to Load, Save and Delete and make up
		/// UniqueId.
		/// </summary>
		public	 IEnumerable<FieldIdentifier>					KeyFields
		{
			get
			{
				if (this.keyFields == null)
				{
					this.keyFields		= GetAllFieldsMarkedWithAttribute(typeof(KeyAttribute));
				}

				return this.keyFields;
			}
		}

		/// <summary>
		/// Fields marked with VirtualColumnAttribute; they are filled from a reader but are not
		/// passed to Update, Save or Delete.
		/// </summary>
		public	 IEnumerable<FieldIdentifier>					VirtualColumnFields
		{
			get
			{
				if (this.virtualColumnFields == null)
				{
					this.virtualColumnFields	= GetAllFieldsMarkedWithAttribute(typeof(VirtualColumnAttribute));
				}

				return this.virtualColumnFields;
			}
		}

		/// <summary>
		/// Built once from the key field values in the order GetFields returns them, then cached,
		/// so a key changed after the first read is not reflected. An empty result is not cached,
		/// so an entity with no key fields rebuilds it on every read.
		/// </summary>
		public	override				string					UniqueId
		{
			get
			{
				if (string.IsNullOrEmpty(this.uniqueId))
				{
					var uniqueId = new StringBuilder();

					foreach (var @field in KeyFields)
					{
						// Keys 12 and 7 build "12_7_", which the trim below turns into "12_7".
						uniqueId.Append(string.Format(UNIQUE_KEY_FORMAT, @field.Field.GetValue(this).ToString()));
					}

					this.uniqueId = uniqueId.ToString().Trim(UNIQUE_KEY_SEPARATOR);
				}

				return uniqueId;
			}
		}

		/// <summary>
		/// Action recorded by the next audit entry; None lets the create, update or delete handler
		/// choose the default for that operation.
		/// </summary>
		[XmlIgnore]
		public	 AuditableAction																AuditAction
		{
			get	{ return auditAction; }
			set	{ auditAction = value; }
		}

		/// <summary>
		/// When non-empty, the handlers pass this text to the audit manager along with the action;
		/// nothing here clears it after use.
		/// </summary>
		[XmlIgnore]
		public   string																			AuditMessage
		{
			get { return auditMessage; }
			set { auditMessage = value; }
		}

		/// <summary>
		/// Requires both the instance switch, on by default and changed by EnableAuditTrail, and an
		/// AuditableEntityAttribute on the type.
		/// </summary>
		[XmlIgnore]
        public	 bool											IsAuditTrailEnabled
		{
			get { return this.isAuditTrailEnabled && this.AuditableEntityAttribute != null; }
		}

		[XmlIgnore]
        public	 bool											IsCreateAuditTrailEnabled
		{
			// The per-operation flags combine IsAuditTrailEnabled with the attribute's own
			// setting; the short-circuit keeps a null attribute from being dereferenced.
			get { return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsCreateEnabled; }
		}

		[XmlIgnore]
        public	 bool											IsUpdateAuditTrailEnabled
		{
			get { return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsUpdateEnabled; }
		}

		[XmlIgnore]
        public	 bool											IsDeleteAuditTrailEnabled
		{
			get { return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsDeleteEnabled; }
		}

		/// <summary>
		/// A new collection is built on every read, filtered by the attribute's entity type and the
		/// entity's Id; null when auditing is off. The entity must implement
		/// ISinglePrimaryKeyEntity for Id to be read.
		/// </summary>
		public	 ShAuditTrailCollection							AuditTrail
		{
			get
			{
				return this.IsAuditTrailEnabled ?
					new ShAuditTrailCollection(ShAuditTrailCollection.Filter.ByEntityTypeAndEntityId,
						this.AuditableEntityAttribute.EntityType, (this as ISinglePrimaryKeyEntity).Id, null, null, null) : null;
			}
		}

        public	 bool											IsEmailNotifyEnabled
		{
			// Notification follows the same rule as the audit flags: instance switch, attribute
			// and its IsNotifyEnabled must all hold.
			get { return this.IsAuditTrailEnabled && this.AuditableEntityAttribute.IsNotifyEnabled; }
		}

		/// <summary>
		/// Affects this instance only; call it before Save, Update or Delete, since the event
		/// handlers read the flag when they run.
		/// </summary>
		public	 void											EnableAuditTrail(bool enable)
		{
			this.isAuditTrailEnabled	= enable; 
		}
				
		/// <summary>
		/// Looked up on the runtime type, so a derived entity's own attribute is the one found;
		/// null when absent.
		/// </summary>
		private AuditableEntityAttribute			GetAuditTrailAttribute()
		{
			return Attribute.GetCustomAttribute(this.GetType(), 
				typeof(AuditableEntityAttribute)) as AuditableEntityAttribute;
		}

		#endregion

		#region Private fields

		private	 AuditableEntityAttribute									auditableEntityAttribute;

		private	 TableAttribute												tableAttribute;
		private	 UrlPathAttribute											urlPath;
		private	 IEnumerable<FieldIdentifier>								keyFields;
		private	 IEnumerable<FieldIdentifier>								columnFields;
		private	 IEnumerable<FieldIdentifier>								virtualColumnFields;
		private	 IEnumerable<PropertyIdentifier>							exportableProperties;
		/// <summary>
		/// Cache for UniqueId; null or empty means not yet built.
		/// </summary>
		private  string														uniqueId;
		private  bool														exists;
		private	 AuditableAction											auditAction;
		private  string														auditMessage;
		/// <summary>
		/// Auditing is on by default for every instance.
		/// </summary>
		private	 bool														isAuditTrailEnabled         = true;

		#endregion

		#region Public Methods

		/// <summary>
		/// Chains to the main constructor with a null connection string, so both constructors
		/// attach the same event handlers.
		/// </summary>
		public	 DynamicPersistentEntity											() : this((string)null)
		{
		}

		/// <summary>
		/// Attaches the four change handlers; Dispose removes them, and the delete handler calls
		/// Dispose, so a deleted instance stops reacting to later events.
		/// </summary>
		public	 DynamicPersistentEntity											(string connectionString)
		{
            this.ConnectionString				= connectionString;

			this.Loaded							+= PersistentEntity_Loaded;
			this.Created						+= PersistentEntity_Created;
			this.Updated						+= PersistentEntity_Updated;
			this.Deleted						+= PersistentEntity_Deleted;
		}

		/// <summary>
		/// Audits only when the event reports that the row no longer exists.
		/// </summary>
		private void PersistentEntity_Deleted(object sender, ObjectChangeArguments args)
		{
			exists							= args.Exists;

			if (!exists)
            {
                if (this.IsDeleteAuditTrailEnabled)
                {
                    // An action set by the caller before the operation takes precedence, and only
                    // None is replaced by the default. The field is never reset here, so a value
                    // set once carries into later operations on the same instance.
                    if (this.auditAction == VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.None)
                    {
                        this.auditAction =  VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.Delete;
                    }

                    // The message overload is used only for a non-empty message; otherwise the
                    // action alone is recorded.
                    if (!string.IsNullOrEmpty(this.auditMessage))
                    {
                        StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditMessage, this.auditAction);
                    }
                    else
                    {
                        StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditAction);
                    }
                }

                // Runs whether or not auditing is enabled, as soon as the row is gone.
                Dispose();
			}
		}

		/// <summary>
		/// Audits only when the row still exists after the update. The Update default stays in
		/// auditAction afterwards, so later audits on this instance reuse it unless a caller
		/// changes AuditAction.
		/// </summary>
		private void PersistentEntity_Updated(object sender, ObjectChangeArguments args)
		{
			exists							= args.Exists;

            if (this.exists && this.IsUpdateAuditTrailEnabled)
            {
                if (this.auditAction == VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.None)
                {
                    this.auditAction    =  VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.Update;
                }

                if (!string.IsNullOrEmpty(this.auditMessage))
                {
                    StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditMessage, this.auditAction);
                }
                else
                {
                    StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditAction);
                }
            }
		}

		/// <summary>
		/// Audits only when the row exists after the insert.
		/// </summary>
		void PersistentEntity_Created(object sender, ObjectChangeArguments args)
		{
			exists							= args.Exists;

            if (this.exists && this.IsCreateAuditTrailEnabled)
            {
                if (this.auditAction == VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.None)
                {
                    this.auditAction    = VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.Create;
                }

                if (!string.IsNullOrEmpty(this.auditMessage))
                {
                    StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditMessage, this.AuditAction);
                }
                else
                {
                    StaticProxy.DynamicAuditTrailManager.Audit(this, this.auditAction);
                }

                // Unlike update and delete, the action is reset here, so a caller-set action
                // applies to this one insert and the next operation picks its own default.
                this.auditAction    = VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.None;
            }
        }

		/// <summary>
		/// Copies reader columns into fields only when a row was found and a reader is supplied;
		/// otherwise fields and Exists are left as they were.
		/// </summary>
		void										PersistentEntity_Loaded(object sender, ObjectChangeArguments args)
		{
			if (args.Exists && args.Reader != null)
			{
				MapFieldsToReader(args.Reader, args.Exists);
			}
		}

		/// <summary>
		/// Loads the row matching the current key field values. AfterLoadCheck runs only after the
		/// inherited load returns true, and a false answer throws; a load that finds no row returns
		/// false without the check.
		/// </summary>
		public	virtual			bool															Load(Guid transactionId)
		{
			if (this.CanLoad())
			{
				bool result             = Load(this.TableAttribute.Name, this.KeyFields, transactionId);

				if (result && !AfterLoadCheck()) // this method must return true
				{
					throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
				}

				return result;
			}

			throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
		}

		/// <summary>
		/// Async form of Load with the same permission check before and post-load check after the
		/// await.
		/// </summary>
		public	virtual			async Task<bool>												LoadAsync(Guid transactionId)
		{
			if (this.CanLoad())
			{
				bool result             = await LoadAsync(this.TableAttribute.Name, this.KeyFields, transactionId);

				if (result && !AfterLoadCheck()) // this method must return true
				{
					throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
				}

				return result;
			}

			throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
		}

        /// <summary>
        /// Empty by default, so it does nothing unless a derived entity overrides it.
        /// </summary>
        public virtual void                                                                     LoadLinkedData()
        {}

		/// <summary>
		/// Loads through a named get method with name-value arguments instead of the key fields,
		/// with the same permission and post-load checks as the key-based Load.
		/// </summary>
		public	virtual			bool									Load(string getMethod,
																		     Guid transactionId,
																			 params           KeyValuePair<string, object>[] args)
		{
			if (this.CanLoad())
			{
				bool result				= Load(TableAttribute.Name, getMethod, transactionId, args);

				if (result && !AfterLoadCheck()) // this method must return true
				{
					throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
				}

				return result;
			}

			throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
		}

		public	virtual			async Task<bool>						LoadAsync(string getMethod,
																					  Guid transactionId,
																				      params  KeyValuePair<string, object>[] args)
		{
			if (this.CanLoad())
			{
					bool result				= await LoadAsync(TableAttribute.Name, getMethod, transactionId, args);

				if (result && !AfterLoadCheck()) // this method must return true
				{
					throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
				}

				return result;
			}

			throw new NoPermissionsException(NoPermissionsException.Action.Load, this.GetType().Name);
		}

		/// <summary>
		/// ApplyUpdateChanges runs after the permission check, so values it sets are in the fields
		/// when the inherited Update runs.
		/// </summary>
		public	virtual			bool					Update(Guid transactionId)
		{
			if (this.CanUpdate())
			{
				ApplyUpdateChanges();

				return Update(TableAttribute.Name, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Update, this.GetType().Name);
		}

		/// <summary>
		/// Async form of Update; the hook still runs synchronously before the await.
		/// </summary>
		public	virtual			async Task<bool>				UpdateAsync(Guid transactionId)
		{
			if (this.CanUpdate())
			{
				ApplyUpdateChanges();

				return await UpdateAsync(TableAttribute.Name, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Update, this.GetType().Name);
		}

		/// <summary>
		/// Inserts with both key and column fields; ApplyCreateChanges runs first, so fields a
		/// derived entity sets there are included.
		/// </summary>
		public	virtual			bool					Save(Guid transactionId)
		{
			if (this.CanInsert())
			{
				ApplyCreateChanges();

				return Save(TableAttribute.Name, KeyFields, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Insert, this.GetType().Name);
		}

		/// <summary>
		/// Async form of Save with the same hook order.
		/// </summary>
		public	virtual			async Task<bool>				SaveAsync(Guid transactionId)
		{
			if (this.CanInsert())
			{
				ApplyCreateChanges();

				return await SaveAsync(TableAttribute.Name, KeyFields, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Insert, this.GetType().Name);
		}
				
		public	virtual			bool					Delete(Guid transactionId)
		{
			// Deleting is gated by CanDelete.
			if (this.CanDelete())
			{
				// Runs before the delete, so a derived entity can adjust fields first; the Deleted
				// handler then audits and detaches.
				ApplyDeleteChanges();

				return Delete(TableAttribute.Name, KeyFields, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Delete, this.GetType().Name);
		}

		/// <summary>
		/// Async form of Delete with the same hook order.
		/// </summary>
		public	virtual			async Task<bool>				DeleteAsync(Guid transactionId)
		{
			if (this.CanDelete())
			{
				ApplyDeleteChanges();

				return await DeleteAsync(TableAttribute.Name, KeyFields, ColumnFields, transactionId);
			}
	
			throw new NoPermissionsException(NoPermissionsException.Action.Delete, this.GetType().Name);
		}
		#endregion

		#region Non-Public Methods

		/// <summary>
		/// Scans the runtime type, so properties added by derived entities are included.
		/// </summary>
		private	 IEnumerable<PropertyIdentifier>							GetAllPropertiesMarkedWithAttribute(Type attributeType)
		{
			return GetAllPropertiesMarkedWithAttribute(GetType(), attributeType);
		}

		internal static IEnumerable<PropertyIdentifier>								GetAllPropertiesMarkedWithAttribute(Type baseType, Type attributeType)
		{
			// A deferred query over public instance properties with at least one matching
			// attribute, inherited ones included, each paired with its first match.
			var fields				= baseType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
				.Select(p => new { p, attr = p.GetCustomAttributes(attributeType, true) })
                .Where(d => d.p.GetCustomAttributes(attributeType, true).Count() > 0)
				.Select(d => new PropertyIdentifier(d.p, d.attr.First()));

			return fields;
		}

		/// <summary>
		/// Scans the runtime type, so fields declared by derived entities are included.
		/// </summary>
		private	 IEnumerable<FieldIdentifier>								GetAllFieldsMarkedWithAttribute(Type attributeType)
		{
			return GetAllFieldsMarkedWithAttribute(GetType(), attributeType);
        }

		internal static IEnumerable<FieldIdentifier>								GetAllFieldsMarkedWithAttribute(Type baseType, Type attributeType)
		{
			// Only non-public instance fields are searched; private fields declared in a base
			// class are not returned by GetFields. Each match keeps its first attribute of the
			// requested type.
			var fields				= baseType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
				.Select(p => new { p, attr = p.GetCustomAttributes(attributeType, true) })
                .Where(d => d.p.GetCustomAttributes(attributeType, true).Count() > 0)
				.Select(d => new FieldIdentifier(d.p, d.attr.First()));

			return fields;
		}

		/// <summary>
		/// Throws a plain Exception naming the class when the attribute is missing, so the message
		/// shows which class lacks it.
		/// </summary>
		private	 TableAttribute												GetTableAttribute()
		{
			var attribute          = Attribute.GetCustomAttribute(this.GetType(), typeof(TableAttribute)) as TableAttribute;

            if (attribute == null)
            {
                throw new Exception(string.Format("The TableAttribute for class {0} was not found", this.GetType().Name));
            }

            return attribute;
		}

		/// <summary>
		/// Null when the runtime type has no UrlPathAttribute, which makes Url null.
		/// </summary>
		private UrlPathAttribute GetUrlPathAttribute()
		{
			return Attribute.GetCustomAttribute(this.GetType(), typeof(UrlPathAttribute)) as UrlPathAttribute;
		}

		private FilePathAttibute GetFilePathAttribute()
		{
			// The lookup reads the attribute from the runtime type, so each entity gets its own
			// folder path and file limit.
			return Attribute.GetCustomAttribute(this.GetType(), typeof(FilePathAttibute)) as FilePathAttibute;
		}

		/// <summary>
		/// Static form for callers that have only a Type, with the same missing-attribute
		/// exception.
		/// </summary>
		internal static TableAttribute											    GetTableAttribute(Type baseType)
		{
			var attribute          = Attribute.GetCustomAttribute(baseType, typeof(TableAttribute)) as TableAttribute;

            if (attribute == null)
            {
                throw new Exception(string.Format("The TableAttribute for class {0} was not found", baseType.Name));
            }

            return attribute;
		}

		/// <summary>
		/// Matches reader columns to fields by the schema table's ColumnName, ignoring case: a
		/// field marked with column name "OrderNo" is filled from a reader column ORDERNO. Reader
		/// columns with no field and fields with no column are left alone.
		/// </summary>
		internal void											MapFieldsToReader(IDataReader reader, bool exists)
		{
			// The schema table is disposed when mapping ends, including when it throws.
			using(DataTable dataTable	= reader.GetSchemaTable())
			{
				try
				{
					// The join yields one item per matching field-column pair, and each value is
					// read from the reader by the schema's own column name.
					var fieldValues	    = from field in ColumnFields
											join row in dataTable.Rows.Cast<DataRow>()
												on ((ColumnAttribute) field.Attribute).Name.ToUpperInvariant() equals
													row["ColumnName"].ToString().ToUpperInvariant()
											select new {field, fieldName = ((ColumnAttribute) field.Attribute).Name, value = reader[row["ColumnName"].ToString()] };

					foreach (var item in fieldValues)
					{
						// A DBNull value becomes null. A value the field cannot hold makes SetValue
						// throw, and the catch below logs that and passes it on to the load.
						if (item.value == DBNull.Value)
						{
							item.field.Field.SetValue(this, null);
						}
						else
						{
							item.field.Field.SetValue(this, item.value);
						}            
					}
		
					// Virtual columns use the same matching, so a reader column named in both a
					// ColumnAttribute and a VirtualColumnAttribute fills both fields.
					var virtualFieldValues	    = from field in VirtualColumnFields
												join row in dataTable.Rows.Cast<DataRow>()
													on ((VirtualColumnAttribute) field.Attribute).Name.ToUpperInvariant() equals
														row["ColumnName"].ToString().ToUpperInvariant()
												select new {field, fieldName = ((VirtualColumnAttribute) field.Attribute).Name, value = reader[row["ColumnName"].ToString()] };

					foreach (var item in virtualFieldValues)
					{
						if (item.value == DBNull.Value)
						{
							item.field.Field.SetValue(this, null);
						}
						else
						{
							item.field.Field.SetValue(this, item.value);
						}            
					}
				}
				catch (Exception ex)
				{
					// Logged and rethrown, so the load fails and exists keeps its previous value.
					StaticProxy.Logger.Log(ex);
					throw;
				}
			}
			
			// The exists flag is set only when the mapping succeeded.
			this.exists							= exists;
        }

		/// <summary>
		/// Returns one value per exportable property in OrderNumber order; properties Name with
		/// order 1 and Total with order 2 give an array of Name's value, then Total's.
		/// </summary>
		internal				object[]						MapExportablePropertiesToReader()
		{
			var exportableColumnFieldValues		= from field in ExportableProperties
                                                  select field.Property.GetValue(this);
			
			return exportableColumnFieldValues.ToArray();
		}

		/// <summary>
		/// Only detaches the four change handlers; afterwards the entity no longer maps loaded rows
		/// or writes audit entries.
		/// </summary>
		public void												Dispose()
		{
			Loaded								-= PersistentEntity_Loaded;
			Created								-= PersistentEntity_Created;
			Updated								-= PersistentEntity_Updated;
			Deleted								-= PersistentEntity_Deleted;
		}

		/// <summary>
		/// These hooks run after the matching Can* check passes and before the write; they are
		/// empty by default.
		/// </summary>
		protected virtual void									ApplyCreateChanges()	
		{}

		protected virtual void									ApplyUpdateChanges()	
		{}

		protected virtual void									ApplyDeleteChanges()	
		{}

		/// <summary>
		/// Permission gates for the CRUD methods. Each returns true here, and an override returning
		/// false makes the matching method throw NoPermissionsException before any inherited
		/// data-access call.
		/// </summary>
		public		 virtual bool								CanLoad()		
		{
			return true;
		}

		public virtual bool										CanUpdate()		
		{
			return true;
		}

		public virtual bool										CanDelete()		
		{
			return true;
        }

		public virtual bool										CanInsert()
		{
			return true;
		}

		/// <summary>
		/// Runs after a successful load; returning false makes both Load overloads and both
		/// LoadAsync overloads throw NoPermissionsException.
		/// </summary>
		public virtual bool										AfterLoadCheck()
		{
			return true;
		}

		/// <summary>
		/// Raises FileUpload once per copied file, reporting the entity's own folder rather than
		/// the temporary one; an empty list raises nothing.
		/// </summary>
		public virtual void										RaiseTempFilesUploaded(Guid guidTempFilePath, List<FileMetadata> copiedFiles)
		{
			foreach (var file in copiedFiles)
			{
				if (this.FileUpload != null)
				{
				    this.FileUpload(this, new StorageManagers.EventArguments.FileEventArgs
				    {
				        FileName    = file.FileName,
				        FilePath    = FilePath,
				        FileSize    = file.FileSize,
				        Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Upload,
				        IsAttached  = file.IsAttached,
				        IsUpdated   = file.IsUpdated
				    });
				}
			}
        }

        /// <summary>
        /// Stores the file in the entity folder under the MaximalNumberOfFiles limit and raises
        /// FileUpload only on Success. The messages list created here is replaced by the one the
        /// file manager returns.
        /// </summary>
        public virtual FileUploadValidationResult				UploadFile(              StorageManagers.Base.FileMetadata     file,
                                                                                   out   List<string>                          validationMessages)
		{
		    // The file name is read before the upload call, and that value is the one reported in
		    // the event.
		    string fileNameToUse    = file.FileName;

		    validationMessages      = new List<string>();

            var validationResult	= StaticProxy.FileManager.UploadFile(file, FilePath, MaximalNumberOfFiles, out validationMessages);

			if (validationResult == FileUploadValidationResult.Success)
			{
				if (this.FileUpload != null)
				{
				    this.FileUpload(this, new StorageManagers.EventArguments.FileEventArgs
				    {
				        FileName    = fileNameToUse,
				        FilePath    = FilePath,
				        FileSize    = file.FileSize,
				        Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Upload,
				        IsAttached  = file.IsAttached,
				        IsUpdated   = file.IsUpdated
				    });
				}
			}

            return validationResult;        
		}

        /// <summary>
        /// Uploads from string contents; the file manager fills fileMetadata, whose size and flags
        /// go into the event.
        /// </summary>
        public virtual FileUploadValidationResult				UploadFile(string fileContents,
                                                                           string fileName,
                                                                   out     StorageManagers.Base.FileMetadata     fileMetadata,
                                                                   out     List<string>                          validationMessages)
		{
		    validationMessages      = new List<string>();

		    var validationResult	= StaticProxy.FileManager.UploadFile(fileContents, fileName, FilePath,
                                                                         MaximalNumberOfFiles, out fileMetadata, out validationMessages);

			if (validationResult == FileUploadValidationResult.Success)
			{
				if (this.FileUpload != null)
				{
				    this.FileUpload(this, new StorageManagers.EventArguments.FileEventArgs
				    {
				        FileName    = fileName,
				        FilePath    = FilePath,
				        FileSize    = fileMetadata.FileSize,
				        Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Upload,
				        IsAttached = fileMetadata.IsAttached,
				        IsUpdated = fileMetadata.IsUpdated
				    });
				}
			}

            return validationResult;        
		}

        /// <summary>
        /// Static, so it raises no event; the file goes under the root path in a temporary area
        /// keyed by guidFilePath, the same key CopyFromTempToEntityDirectory copies from.
        /// </summary>
        public static FileUploadValidationResult				UploadTempFile(StorageManagers.Base.FileMetadata     file,
                                                                                              Guid                   guidFilePath,
                                                                              out List<string>                       validationMessages)
		{
		    string fileNameToUse    = file.FileName;

		    validationMessages      = new List<string>();

			var validationResult	= StaticProxy.FileManager.UploadTempFile(file, guidFilePath, ShPathSettings.GetRootPath(), 5, out validationMessages);

            return validationResult;        
		}

        /// <summary>
        /// Deletes from the entity folder and raises FileDelete with the attachment flag the file
        /// manager reports. For FileNotExists and Error the manager's messages are replaced by one
        /// localized message; any other result returns the manager's messages unchanged.
        /// </summary>
        public virtual FileDeleteValidationResult				DeleteFile(string filename, out List<string> validationMessages)
		{
		    validationMessages                      = null;

            bool isAttached;

            FileDeleteValidationResult validationResult = StaticProxy.FileManager.DeleteFile(filename, FilePath, out isAttached, out validationMessages);

            switch (validationResult)
            {
                case FileDeleteValidationResult.Success:
					if (this.FileDelete != null)
					{
						this.FileDelete(this, new StorageManagers.EventArguments.FileEventArgs
						                                  {
						                                      FileName    = filename,
						                                      FilePath    = FilePath,
						                                      Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Delete,
						                                      IsAttached  = isAttached
						                                  });
					}
                    
					break;


                case FileDeleteValidationResult.FileNotExists:
                    validationMessages  = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), filename));
                    break;

                case FileDeleteValidationResult.Error:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DeleteDocumentError_Message"));
                    break;
            }

            return validationResult;        
		}

        /// <summary>
        /// Temporary-folder delete with the same message handling as DeleteFile but no event, since
        /// there is no instance.
        /// </summary>
        public static FileDeleteValidationResult				DeleteTempFile(string filename,
                                                                               Guid guidFilePath,
                                                                               out List<string> validationMessages)
		{
		    validationMessages                      = null;

            bool isAttached;

            FileDeleteValidationResult validationResult = StaticProxy.FileManager.DeleteTempFile(filename, guidFilePath, ShPathSettings.GetRootPath(), out isAttached, out validationMessages);

            switch (validationResult)
            {
                case FileDeleteValidationResult.FileNotExists:
                    validationMessages  = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), filename));
                    break;

                case FileDeleteValidationResult.Error:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DeleteDocumentError_Message"));
                    break;
            }

            return validationResult;        
		}

		/// <summary>
		/// Copies all files under the temporary Guid folder into the entity folder and raises
		/// FileUpload for each on Success.
		/// </summary>
		public virtual FileMoveValidationResult					CopyFromTempToEntityDirectory(Guid guidFilePath, out List<string> validationMessages)
		{
		    validationMessages                                                              = null;

            // Guid.Empty means no temporary upload, so it returns Success at once with null
            // messages and copies nothing.
            if (guidFilePath == Guid.Empty)
            {
                return FileMoveValidationResult.Success;
            }

            // Filled by the file manager with the files it copied, and these drive the upload
            // events.
            List<FileMetadata> copiedFiles				                                    = new List<FileMetadata>();

		    FileMoveValidationResult validationResult                                       = StaticProxy.
                                                                                                    FileManager.
                                                                                                    CopyFromTempToEntityDirectory(guidFilePath,
                                                                                                                                  ShPathSettings.GetRootPath(),
                                                                                                                                  FilePath,
                                                                                                                                  ref copiedFiles,
                                                                                                                                  out validationMessages);

            switch (validationResult)
            {
                case FileMoveValidationResult.Success:
                    RaiseTempFilesUploaded(guidFilePath, copiedFiles);
                    break;

                // FileNotExists here reports a missing folder rather than a missing file.
                case FileMoveValidationResult.FileNotExists:
                    // The file manager's messages are replaced by one localized message on
                    // FileNotExists and on Error.
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FolderDoesNotExist_Message"));
                    break;

                case FileMoveValidationResult.Error:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_CopyDocumentError_Message"));
                    break;
            }

            return validationResult;
		}

		/// <summary>
		/// Copies the parent's folder into this entity's folder, optionally removing the parent's
		/// files, and raises FileUpload per copied file on Success. A null parent returns Error
		/// with a localized message before any file work.
		/// </summary>
		public virtual FileCopyValidationResult					CopyFromParentToEntityDirectory(PersistentEntity parent, out List<string> validationMessages, bool removeParentFiles = false)
		{
		    validationMessages                                                              = null;

			if (parent == null)
			{
                validationMessages  = new List<string>();
                validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_ParentEntityDoesNotExist_Message"));
			    return FileCopyValidationResult.Error;
			}

            List<FileMetadata> copiedFiles              	                                = new List<FileMetadata>();

		    FileCopyValidationResult validationResult                                       = StaticProxy.
                                                                                                    FileManager.
                                                                                                    CopyDirectory(parent.FilePath,
                                                                                                                  FilePath,
                                                                                                                  ref copiedFiles,
                                                                                                                  out validationMessages,
                                                                                                                  removeParentFiles);

            switch (validationResult)
            {
                case FileCopyValidationResult.Success:
					foreach (var file in copiedFiles)
					{
						if (this.FileUpload != null)
						{
                            this.FileUpload(this, new StorageManagers.EventArguments.FileEventArgs
                            {
                                FileName    = file.FileName,
                                FilePath    = FilePath,
                                FileSize    = file.FileSize,
                                Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Upload,
                                IsAttached  = file.IsAttached,
                                IsUpdated   = file.IsUpdated
                            });
						}
					}

                    break;

                case FileCopyValidationResult.FileNotExists:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FolderDoesNotExist_Message"));
                    break;

                case FileCopyValidationResult.Error:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_CopyDocumentError_Message"));
                    break;
            }

            return validationResult;
		}

        /// <summary>
        /// Changes a file's attached flag inside the entity folder and raises FileMove on Success;
        /// each failure result gets its own localized message.
        /// </summary>
        public virtual FileMoveValidationResult					ChangeAttachmentStatus(string fileName, bool isAttached, int maximumAttachmentFilesSize, out List<string> validationMessages)
		{
		    validationMessages                      = null;

		    // The size limit is passed through to the file manager. A breach of it comes back as
		    // DirectorySizeLimitBreached.
		    FileMoveValidationResult validationResult   = StaticProxy.FileManager.ChangeAttachedStatus(fileName, FilePath,
                                                                                                       isAttached, maximumAttachmentFilesSize,
                                                                                                       out validationMessages);

            switch (validationResult)
            {
                case FileMoveValidationResult.Success:
					if (this.FileMove != null)
					{
						this.FileMove(this, new StorageManagers.EventArguments.FileEventArgs
						                                  {
						                                      FileName    = fileName,
						                                      FilePath    = FilePath,
						                                      Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Move,
						                                      IsAttached  = isAttached
						                                  });
					}
                    
					break;

                case FileMoveValidationResult.FileNotExists:
                    validationMessages  = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
                    break;

                case FileMoveValidationResult.Error:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_MoveDocumentError_Message"));
                    break;

                case FileMoveValidationResult.DirectorySizeLimitBreached:
                    validationMessages  = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_DirectorySizeLimitBreached_Message"));
                    break;
            }

            return validationResult;
		}

        /// <summary>
        /// Temporary-folder form of ChangeAttachmentStatus with no event.
        /// </summary>
        public static FileMoveValidationResult					ChangeTempAttachedStatus(string fileName, Guid guidFilePath, bool isAttached
                                                                                               , int maximumAttachmentFilesSize, out List<string> validationMessages)
		{
		    validationMessages                      = null;

            FileMoveValidationResult validationResult   = StaticProxy.FileManager.ChangeTempAttachedStatus(fileName, guidFilePath, ShPathSettings.GetRootPath(),
                                                                                                           isAttached, maximumAttachmentFilesSize, out validationMessages);

            // Unlike the instance methods, these cases append to the list returned by the file
            // manager instead of starting a new one, so its messages stay alongside the localized
            // one.
            switch (validationResult)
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

            return validationResult;
		}

        /// <summary>
        /// Raises FileDownload before the download starts, so the event fires even if the download
        /// then fails; the stream comes from the file manager.
        /// </summary>
        public virtual async Task<System.IO.Stream>							DownloadFile(string fileName)
        {
			if (this.FileDownload != null)
			{
                    this.FileDownload(this, new StorageManagers.EventArguments.FileEventArgs
                    {
                        FileName    = fileName,
                        FilePath    = FilePath,
                        Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Download
                    });
			}
            
			var result  = await StaticProxy.FileManager.DownloadFile(fileName, FilePath);

			return result;
        }

        /// <summary>
        /// Synchronous download that reports the full path; FileDownload is raised only on Success,
        /// and FileNotExists and Error replace the messages with one localized message.
        /// </summary>
        public virtual FileDownloadValidationResult				DownloadFile(string fileName, out string fullPath, out List<string> validationMessages)
		{
        var result     = StaticProxy.FileManager.DownloadFile(fileName, FilePath, out fullPath, out validationMessages);

			if (result == FileDownloadValidationResult.Success)
			{
				if (this.FileDownload != null)
				{
				    this.FileDownload(this, new StorageManagers.EventArguments.FileEventArgs
				    {
				        FileName    = fileName,
				        FilePath    = FilePath,
				        Operation   = StorageManagers.EventArguments.FileEventArgs.FileOperation.Download
				    });
				}
			}

			switch (result)
			{
				case FileDownloadValidationResult.FileNotExists:
					validationMessages      = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
					break;

				case FileDownloadValidationResult.Error:
					validationMessages      = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FileDownloadError_Message"));
					break;
			}

			return result;
        }

        /// <summary>
        /// Temporary-folder download with the same message handling but no event.
        /// </summary>
        public static FileDownloadValidationResult				DownloadTempFile(string fileName, Guid guidFilePath, out string fullPath, out List<string> validationMessages)
		{
        var result     = StaticProxy.FileManager.DownloadTempFile(fileName, guidFilePath, ShPathSettings.GetRootPath(), out fullPath, out validationMessages);

			switch (result)
			{
				case FileDownloadValidationResult.FileNotExists:
					validationMessages      = new List<string>();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Shared", "Documents_FileDoesNotExist_Message"), fileName));
					break;

				case FileDownloadValidationResult.Error:
					validationMessages      = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("Shared", "Documents_FileDownloadError_Message"));
					break;
			}

			return result;
        }

        /// <summary>
        /// Lists files in the entity folder, filtered by the configured allowed file types.
        /// </summary>
        public virtual List<StorageManagers.Base.FileMetadata>	GetFiles(out List<string> validationMessages)
		{
			return StaticProxy.FileManager.GetFiles(FilePath, ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

        /// <summary>
        /// Same filter as GetFiles, passed to the file manager's GetAttachedFiles instead.
        /// </summary>
        public virtual List<StorageManagers.Base.FileMetadata>	GetAttachedFiles(out List<string> validationMessages)
        {
            return StaticProxy.FileManager.GetAttachedFiles(FilePath, ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

        public static List<StorageManagers.Base.FileMetadata>	GetTempFiles(Guid guidFilePath, out List<string> validationMessages)
        {
            // The folder is root path, then "Temp", then the Guid as text, joined by Path.Combine.
            string filePath = Path.Combine(ShPathSettings.GetRootPath(), "Temp", guidFilePath.ToString());

            return StaticProxy.FileManager.GetFiles(filePath, ShConfigurationManager.Instance.General.AllowedFileTypes, out validationMessages);
        }

		#endregion
	}
}
