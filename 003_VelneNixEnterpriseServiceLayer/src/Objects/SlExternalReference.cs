using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Links a record of this system, given by Object and ObjectId, to a key in an outside system
    /// named by Integration.
    /// </summary>
    public class SlExternalReference : SlAuditBase<ExternalReference>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlExternalReference()
        {
        }

        public SlExternalReference(int id)
            : base(id)
        {
        }

        /// <summary>
        /// args go unchanged to the business constructor. Their count and order must match what the
        /// chosen Filter expects there.
        /// </summary>
        public SlExternalReference(Filter filter, params object[] args)
        {
            targetEntity = new ExternalReference(EnumMap.ByName<EntityType>(filter), args);
        }

        /// <summary>
        /// Passes the entity type and id straight to the business constructor.
        /// </summary>
        public SlExternalReference(EntityType obj, int objid)
        {
            targetEntity = new ExternalReference(obj, objid);
        }

        protected internal SlExternalReference(ExternalReference external)
            : base(external)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The create notification is raised only on Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnCreate();

            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);

            if (result == ValidationResult.Success)
                NotifyOnUpdate();

            return result;
        }

        /// <summary>
        /// Returns a bool rather than a ValidationResult, and raises no notification.
        /// </summary>
        public bool Delete()
        {
            return Target.Delete();
        }

        public static implicit operator ExternalReference(SlExternalReference slExternal)
        {
            return (null == slExternal) ? null : slExternal.Target;
        }

        public static implicit operator SlExternalReference(ExternalReference external)
        {
            return (null == external) ? null : new SlExternalReference(external);
        }

        #endregion

        #region Enums

        /// <summary>
        /// AlreadyExist sits where NameNotUnique sits in the report wrappers. Success is 3.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            AlreadyExist,
            Error,
            Success
        }

        /// <summary>
        /// Numbered by position, with None at 0 as the default. Inserting a member shifts the
        /// number of every member after it.
        /// </summary>
        public enum IntegrationType
        {
            None,
            QuickBooks,
            Xero,
            Twinfield,
            Basecone,
            UPS,
            Sage100,
            Exact,
            PunchOut,
            NetSuite,
            ExternalChanges
        }

        public enum Filter
        {
            ByObject,

            ByIntegrationObjectAndExternalReference
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        public IntegrationType Integration
        {
            get { return (IntegrationType)Target.Integration; }
            set { Target.Integration = EnumMap.ByName<ExternalReference.IntegrationType>(value); }
        }

        public EntityType Object
        {
            get { return Target.Object; }
            set { Target.Object = value; }
        }

        public int ObjectId
        {
            get { return Target.ObjectId; }
            set { Target.ObjectId = value; }
        }

        public string ExternalRef
        {
            get { return Target.ExternalRef; }
            set { Target.ExternalRef = value; }
        }

        public string ForeignKey
        {
            get { return Target.ForeignKey; }
            set { Target.ForeignKey = value; }
        }

        public SlIntegrationHistory.IntegrationOperation Operation
        {
            get { return (SlIntegrationHistory.IntegrationOperation)Target.Operation; }
            set { Target.Operation = (IntegrationHistory.IntegrationOperation)value; }
        }

        #endregion
    }
}
