/*
 * Maps a row of the shared.ExternalReference table, which links an internal entity (its type and
 * id) to an identifier in an external integration, with a foreign key and an operation. An
 * instance is loaded either by primary key or by one of two filters. The filter's arguments are
 * passed to the constructor and matched by position in Load to named filter keys. Create and
 * Update wrap the inherited Save and Update calls. They turn a false result or an exception into a
 * ValidationResult plus localized messages, and they log exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("shared.ExternalReference")]
    public class ExternalReference : ShAuditBase, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Members are numbered explicitly, so reordering them does not change their numbers; None
        /// is 0, the value of an unset field.
        /// </summary>
        public enum IntegrationType
        {
            None = 0,
            QuickBooks = 1,
            Xero = 2,
            Twinfield = 3,
            Basecone = 4,
            UPS = 5,
            Sage100 = 6,
            Exact = 7,
            PunchOut = 8,
            NetSuite = 9,
        }

        /// <summary>
        /// Create and Update here only ever return Success or Error.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,

            AlreadyExist,
            Error,
            Success
        }

        /// <summary>
        /// ByObject is the first member, so it is the filter field's value whenever no filter was
        /// passed to a constructor.
        /// </summary>
        public enum Filter
        {
            ByObject,
            ByIntegrationObjectAndExternalReference,
        }

        /// <summary>
        /// Id has no public setter, so a nonzero key comes only from the int constructor or from
        /// base loading.
        /// </summary>
        [Key] [Column("Id")] private int id;
        [Column("Integration")] private IntegrationType integration;
        [Column("Object")] private EntityType obj;
        [Column("ObjectId")] private int objectid;
        [Column("ExternalReference")] private string externalreference;
        [Column("ForeignKey")] private string foreignKey;
        public int Id => id;

        public IntegrationType Integration
        {
            get => integration;
            set => integration = value;
        }

        public EntityType Object
        {
            get => obj;
            set => obj = value;
        }

        public int ObjectId
        {
            get => objectid;
            set => objectid = value;
        }

        public string ExternalRef
        {
            get => externalreference;
            set => externalreference = value;
        }

        public string ForeignKey
        {
            get => foreignKey;
            set => foreignKey = value;
        }

        /// <summary>
        /// New instances default to Import unless a caller or a load sets another operation.
        /// </summary>
        [Column("Operation")] private IntegrationHistory.IntegrationOperation operation = IntegrationHistory.IntegrationOperation.Import;

        public IntegrationHistory.IntegrationOperation Operation
        {
            get => operation;
            set => operation = value;
        }
        bool isExternalImport;
        /// <summary>
        /// These hold the query chosen by the filter constructor until Load reads them.
        /// </summary>
        Filter filter;
        object[] args;

        /// <summary>
        /// The query names match the Filter member names; the FILTER_ values are the keys paired
        /// with arguments in Load, and FILTER_EXTERNALREFERENCE uses the column name rather than
        /// the ExternalRef property name.
        /// </summary>
        public const string BY_FILTER = "ByObject";
        public const string BY_INTEGRATIONOBJECTANDEXTERNALREFERENCE = "ByIntegrationObjectAndExternalReference";
        public const string FILTER_INTEGRATION = "Integration";
        public const string FILTER_OBJECT = "Object";
        public const string FILTER_OBJECTID = "ObjectId";
        public const string FILTER_FOREIGN_KEY = "ForeignKey";
        public const string FILTER_OPERATION = "Operation";
        public const string FILTER_EXTERNALREFERENCE = "ExternalReference";

        public ExternalReference() { }

        public ExternalReference(int id) => this.id = id;

        public ExternalReference(EntityType obj, int objId)
        {
            this.obj = obj;
            objectid = objId;
        }

        /// <summary>
        /// Argument order matters: ByObject expects (integration, object, object id, foreign key,
        /// operation) and ByIntegrationObjectAndExternalReference expects (integration, object,
        /// external reference), e.g. new
        /// ExternalReference(Filter.ByIntegrationObjectAndExternalReference, IntegrationType.Xero,
        /// someType, "INV-1").
        /// </summary>
        public ExternalReference(Filter filter, params object[] args) : this()
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// All three permission checks return true with no conditions.
        /// </summary>
        public override bool CanUpdate() => true;

        public override bool CanDelete() => true;

        public override bool CanInsert() => true;

        public override bool Load()
        {
            // A nonzero id wins over any filter, so the filter and its args are ignored in that
            // case.
            if (id != 0)
                return base.Load();

            switch (filter)
            {
                case Filter.ByObject:
                    // The count is checked before indexing, so a wrong number of arguments raises
                    // a plain Exception rather than an index error.
                    if (args.Length != 5)
                        throw new Exception("Wrong number of parameters!");

                    return Load(BY_FILTER, new KeyValuePair<string, object>(FILTER_INTEGRATION, args[0]),
                                               new KeyValuePair<string, object>(FILTER_OBJECT, args[1]),
                                               new KeyValuePair<string, object>(FILTER_OBJECTID, args[2]),
                                               new KeyValuePair<string, object>(FILTER_FOREIGN_KEY, args[3]),
                                               new KeyValuePair<string, object>(FILTER_OPERATION, args[4]));

                case Filter.ByIntegrationObjectAndExternalReference:
                    if (args.Length != 3)
                        throw new Exception("Wrong number of parameters!");

                    return Load(BY_INTEGRATIONOBJECTANDEXTERNALREFERENCE, new KeyValuePair<string, object>(FILTER_INTEGRATION, args[0]),
                                               new KeyValuePair<string, object>(FILTER_OBJECT, args[1]),
                                               new KeyValuePair<string, object>(FILTER_EXTERNALREFERENCE, args[2]));
            }

            // Reached only for a filter value outside the two cases, which loads nothing.
            return false;
        }

        public override bool Delete() => base.Delete();

        public ValidationResult Create(out List<string> validationMessages)
        {
            // The list is created first, so callers get a non-null list on every path, empty on
            // success.
            validationMessages = new List<string>();

            try
            {
                if (Save())
                    return ValidationResult.Success;
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ExternalReference_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported with the same message as a false Save, so
                // callers cannot tell the two apart by the message.
                StaticProxy.Logger.Log(ex);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ExternalReference_AddError_Message"));
                return ValidationResult.Error;
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                // A missing record only adds a message; the update is still attempted and its own
                // result decides the return value.
                if (!Exists)
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ExternalReference_NoExists_Message"));

                // This calls the inherited parameterless Update, not this method, because this
                // overload needs an out argument.
                if (Update())
                    return ValidationResult.Success;
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ExternalReference_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
                // The catch path reports the add-error message key, the same one Create uses, not
                // the edit-error key.
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ExternalReference_AddError_Message"));
                return ValidationResult.Error;
            }
        }
    }
}
