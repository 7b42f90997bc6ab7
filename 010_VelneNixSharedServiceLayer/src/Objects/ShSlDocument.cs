/*
 * Exposes a business-layer document through a service-layer wrapper whose properties read and
 * write straight through to the wrapped object, so a set here changes that object at once. Create
 * and Update hand the work to the wrapped object and translate its numeric result into this
 * class's own ValidationResult. The business layer's messages come back unchanged. Implicit
 * conversions move between the two types, mapping null to null.
 */
namespace VelneNix.Shared.ServiceLayer.Objects
{
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Shared.BusinessLayer.Objects;
    using VelneNix.Shared.ServiceLayer.Base;
    using System.Collections.Generic;

    /// <summary>
    /// SlDocument implementation.
    /// </summary>
    public class ShSlDocument : SlAuditBase<ShDocument>, ISinglePrimaryKeyEntity, IDocument
    {
        /// <summary>
        /// Create and Update convert into this enum by numeric value, so the member order must stay
        /// in step with the values the business layer returns: NoPermissions 0, AlreadyExist 1,
        /// Error 2, Success 3. Reordering or inserting a member silently changes what a result
        /// means.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,

            AlreadyExist,

            Error,

            Success
        }

        public enum Filter
        {
            ByExternalReference
        }

        #region properties

        #region Pk

        /// <summary>
        /// Id.
        /// </summary>
        public System.Int32 Id
        {
            get
            {
                return Target.Id;
            }
        }

        #endregion

        /// <summary>
        /// Name.
        /// Size: 100
        /// </summary>
        public System.String Name
        {
            get
            {
                return Target.Name;
            }
            set
            {
                Target.Name = value;
            }
        }
        /// <summary>
        /// Object.
        /// </summary>
        public System.Int32 Object
        {
            get
            {
                return Target.Object;
            }
            set
            {
                Target.Object = value;
            }
        }
        /// <summary>
        /// ObjectId.
        /// </summary>
        public System.Nullable<System.Int32> ObjectId
        {
            // Null is a valid value here and is stored as-is on the wrapped object.
            get
            {
                return Target.ObjectId;
            }
            set
            {
                Target.ObjectId = value;
            }
        }
        /// <summary>
        /// Size.
        /// </summary>
        public System.Int32 Size
        {
            get
            {
                return Target.Size;
            }
            set
            {
                Target.Size = value;
            }
        }
        /// <summary>
        /// IsArchived.
        /// </summary>
        public System.Boolean IsArchived
        {
            get
            {
                return Target.IsArchived;
            }
            set
            {
                Target.IsArchived = value;
            }
        }
        /// <summary>
        /// IsAttached.
        /// </summary>
        public System.Boolean IsAttached
        {
            get
            {
                return Target.IsAttached;
            }
            set
            {
                Target.IsAttached = value;
            }
        }


        #endregion


        #region constructors

        /// <summary>
        /// Document constructor.
        /// </summary>
        public ShSlDocument() :
                base()
        {
        }


        /// <summary>
        /// Document constructor.
        /// </summary>
        /// <param name="id">Primary Key column Id</param>
        public ShSlDocument(System.Int32 id) :
                base(id)
        {
        }


        protected internal ShSlDocument(ShDocument document) :
                base(document)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// The explicit cast does no range check. A business value of 2 becomes Error, and a value
        /// outside 0 to 3 yields an unnamed enum value rather than an exception.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Create(out validationMessages);
        }

        /// <summary>
        /// Uses the same numeric translation as Create; validationMessages is whatever list the
        /// business layer assigns.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion

        #region casting

        /// <summary>
        /// Returns the wrapped instance itself, so changes made through either reference are
        /// visible through the other.
        /// </summary>
        public static implicit operator ShDocument(ShSlDocument document)
        {
            if ((document != null))
                return document.Target;
            else
                return null;
        }

        /// <summary>
        /// Builds a fresh wrapper on each call through the protected internal constructor.
        /// </summary>
        public static implicit operator ShSlDocument(ShDocument document)
        {
            if ((document != null))
                return new ShSlDocument(document);
            else
                return null;
        }

        #endregion
    }
}
