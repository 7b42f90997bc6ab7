/*
 * Models a stored file attached to another record, found by primary key, by Guid, by object and
 * name, or by external reference. Load chooses between a primary-key load and a named filtered
 * load built from the Filter and args given to the constructor. Archive, Create and Update each
 * check permission, then run the base Update or Save inside a transaction context. They commit on
 * success; on failure they roll back, log any exception and add a localized message. Unarchive
 * does the same permission check and save, but without a transaction. All four return a
 * ValidationResult and fill an out list of messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A file attached to a record, kept in that record's folder.
    /// </summary>
    [Table("shared.Document")]
    public class Document : IntegrationBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Name of the stored lookup that Load uses for Filter.ByGuid.
        /// </summary>
        private const string BY_GUID_FILTER = "ByGuid";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("Extension")]
        private string extension;
        [Column("ExternalLink")]
        private string externalLink;
        [Column("Guid")]
        private Guid guid;
        [Column("IsArchived")]
        private bool isArchived;
        [Column("IsAttached")]
        private bool isAttached;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Integer form of the owning record's type. The ObjectType setter keeps it in step with
        /// ObjectType.
        /// </summary>
        [Column("Object")]
        private int @object;
        [Column("ObjectId")]
        private int? objectId;
        [Column("ObjectType")]
        private EntityType objectType;
        [Column("Size")]
        private int size;
        /// <summary>
        /// filter and args are assigned only by the filter constructor and are read only by Load
        /// when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Document()
        {
        }

        public Document(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Builds an unloaded lookup; nothing runs until Load, which checks the args count against
        /// the filter. For example, ByObjectAndName needs exactly two values: the object, then the
        /// name.
        /// </summary>
        public Document(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Shortcut for Filter.ByGuid with the Guid as its single argument.
        /// </summary>
        public Document(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Extension => extension;

        public string ExternalLink
        {
            get { return externalLink; }
            set { externalLink = value; }
        }

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public bool IsArchived
        {
            get { return isArchived; }
            set { isArchived = value; }
        }

        public bool IsAttached
        {
            get { return isAttached; }
            set { isAttached = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// new hides an inherited member named Object. Setting this property directly leaves
        /// ObjectType unchanged; only the ObjectType setter updates both fields.
        /// </summary>
        public new int Object
        {
            get { return @object; }
            set { @object = value; }
        }

        public int? ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public EntityType ObjectType
        {
            get { return objectType; }
            // The lookups by object (ByObject, ByObjectAndName) read the Object column.
            set { objectType = value; @object = (int)value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByExternalReference:
                    // Argument order matters: integration type, then external reference id, then
                    // foreign key, each bound to the parameter of that name.
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_EXTERNAL_REFERENCE_FILTER, new KeyValuePair<string, object>("IntegrationType", args[0]), new KeyValuePair<string, object>("ExternalReferenceId", args[1]), new KeyValuePair<string, object>("ForeignKey", args[2]));
                case Filter.ByObjectAndName:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // args[0] is the value matched against the Object column, and args[1] is the
                    // Name.
                    return Load(BY_OBJECT_AND_NAME, new KeyValuePair<string, object>("Object", args[0]), new KeyValuePair<string, object>("Name", args[1]));
                case Filter.ByGuid:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_GUID_FILTER, new KeyValuePair<string, object>("Guid", args[0]));
            }

            // Reached only for a filter value outside the three cases, such as an integer cast to
            // Filter.
            return false;
        }

        /// <summary>
        /// Sets IsArchived and the Archive audit action on the object before Update runs, so the
        /// write carries both. On failure the in-memory flag still reads true.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            IsArchived = true;
            AuditAction = AuditableAction.Archive;

            // Every return inside the using block settles the transaction with Commit or Rollback
            // before the context is disposed.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and turned into the same Error result and message as
                    // a false Update, so callers never see it thrown.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts through the base Save after a CanInsert check, using the same transaction
        /// pattern as Archive. On failure it reports the add-error message.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Clears IsArchived, then calls Update directly, with no transaction context and no change
        /// to AuditAction.
        /// </summary>
        public ValidationResult Unarchive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            IsArchived = false;

            try
            {
                // A false Update and a logged exception both fall through to the shared Error
                // return below.
                if (Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
            return ValidationResult.Error;
        }

        /// <summary>
        /// Writes the current field values as they are. Unlike Archive, it sets no AuditAction
        /// before Update.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Document_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Selects the lookup that Load runs when id is 0. In order, the members need 3, 2 and 1
        /// args.
        /// </summary>
        public enum Filter
        {
            ByExternalReference,
            ByObjectAndName,
            ByGuid
        }

        /// <summary>
        /// Result of the write methods: NoPermissions comes from a failed Can check, Error from a
        /// save that returns false or throws, and Success otherwise.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            AlreadyExist,
            Error,
            Success
        }
    }
}
