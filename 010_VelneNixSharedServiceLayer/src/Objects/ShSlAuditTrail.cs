/*
 * Presents a business-layer audit record to service-layer callers as a read-only wrapper. Every
 * property only reads the matching value from the wrapped object held as Target, and nothing here
 * can change it. The implicit conversions let code pass either type where the other is expected,
 * and both map null to null instead of throwing.
 */
namespace VelneNix.Shared.ServiceLayer.Objects
{
    using System;
    using Base;
    using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    /// <summary>
    /// SlAuditTrail implementation.
    /// </summary>
    public class ShSlAuditTrail : SlObject<BusinessLayer.Objects.ShAuditTrail>, ISinglePrimaryKeyEntity
    {
        #region properties

        #region Pk

        public Int32 Id
        {
            get
            {
                return Target.Id;
            }
        }

        #endregion

        public Int32 EntityId
        {
            get
            {
                return Target.EntityId;
            }
        }

        public Int32 EntityType
        {
            get
            {
                return Target.EntityType;
            }
        }

        public Int32 UserId
        {
            get
            {
                return Target.UserId;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return Target.Timestamp;
            }
        }

        public AuditableAction Action
        {
            get
            {
                return Target.Action;
            }
        }

        public String Value
        {
            get
            {
                return Target.Value;
            }
        }

        public String OldValue
        {
            get
            {
                return Target.OldValue;
            }
        }

        public String UserFullName
        {
            get
            {
                return Target.UserFullName;
            }
        }

        #endregion


        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShSlAuditTrail() :
                base()
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Primary Key column Id</param>
        public ShSlAuditTrail(Int32 id) :
                base(id)
        {
        }


        /// <summary>
        /// Wraps an existing business audit record instead of building a new one. The implicit
        /// conversion from the business type creates its wrappers through this constructor.
        /// </summary>
        protected internal ShSlAuditTrail(BusinessLayer.Objects.ShAuditTrail auditTrail) :
                base(auditTrail)
        {
        }

        #endregion


        #region casting

        /// <summary>
        /// Hands back the wrapped instance itself, not a copy, so the result shares state with this
        /// wrapper.
        /// </summary>
        public static implicit operator BusinessLayer.Objects.ShAuditTrail(ShSlAuditTrail slAuditTrail)
        {
            if ((slAuditTrail != null))
                return slAuditTrail.Target;
            else
                return null;
        }

        /// <summary>
        /// Each call builds a new wrapper. Converting the same business object twice therefore
        /// yields two distinct wrappers around one shared target, and reference equality between
        /// those wrappers does not hold.
        /// </summary>
        public static implicit operator ShSlAuditTrail(BusinessLayer.Objects.ShAuditTrail auditTrail)
        {
            if ((auditTrail != null))
                return new ShSlAuditTrail(auditTrail);
            else
                return null;
        }

        #endregion
    }
}
