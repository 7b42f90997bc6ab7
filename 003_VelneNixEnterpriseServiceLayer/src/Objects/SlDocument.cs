/*
 * Wraps a business-layer document so the service layer can read and change it. Every property
 * reads or writes the wrapped Target. Create, Update, Archive and Unarchive pass straight to the
 * business object and turn its result into this class's own ValidationResult with a numeric cast.
 * A document can be built empty, by id, by Guid, from an existing business object, or from a
 * Filter plus arguments. The two implicit operators let callers move between the service and
 * business types. Id and Extension have no setter here.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using System;
    using System.Collections.Generic;
	using VelneNix.Enterprise.BusinessLayer.Base;
	using VelneNix.Enterprise.ServiceLayer.Base;
	using VelneNix.Shared.BusinessLayer.DAL.Base;
	using VelneNix.Shared.BusinessLayer.Interfaces;
	using BlDocument = VelneNix.Enterprise.BusinessLayer.Objects.Document;

    public class SlDocument : SlIntegrationBase<BlDocument>, ISinglePrimaryKeyEntity, IDocument
    {
		#region SlDocument Public Properties

		public int Id
		{
			get
			{
				return this.Target.Id;
			}
		}

		public string Name
		{
			get
			{
				return this.Target.Name;
			}
			set
			{
				this.Target.Name = value;
			}
		}

		public string Extension
		{
			get
			{
				return this.Target.Extension;
			}
		}

        public int Object
        {
            get
            {
                return this.Target.Object;
            }
            set
            {
                this.Target.Object = value;
            }
        }

        public EntityType ObjectType
        {
            get
            {
                return this.Target.ObjectType;
            }
            set
            {
                this.Target.ObjectType = value;
            }
        }

        public int? ObjectId
        {
            get
            {
                return this.Target.ObjectId;
            }
            set
            {
                this.Target.ObjectId = value;
            }
        }

        public int Size
        {
            get
            {
                return this.Target.Size;
            }
            set
            {
                this.Target.Size = value;
            }
        }

        public Guid Guid
        {
            get
            {
                return this.Target.Guid;
            }
            set
            {
                this.Target.Guid = value;
            }
        }
        public bool IsArchived
        {
            get
            {
                return this.Target.IsArchived;
            }
            set
            {
                this.Target.IsArchived = value;
            }
        }

        public bool IsAttached
        {
            get
            {
                return this.Target.IsAttached;
            }
            set
            {
                this.Target.IsAttached = value;
            }
        }

		public string ExternalLink
		{
			get
			{
				return this.Target.ExternalLink;
			}
			set
			{
				this.Target.ExternalLink = value;
			}
		}

		#endregion SlDocument Public Properties

		#region SlDocument Constructors

		public SlDocument() : base()
		{
		}

		public SlDocument(int id) : base(id)
		{
		}

		/// <summary>
		/// The parameterless base constructor runs first, and then targetEntity is set to a
		/// business document created from the Guid.
		/// </summary>
		public SlDocument(Guid guid) : base()
		{
			this.targetEntity = new BlDocument(guid);
        }

        protected internal SlDocument(BlDocument document) : base(document)
		{
		}

		/// <summary>
		/// No base constructor is named, so the parameterless one runs before targetEntity is set.
		/// The filter is converted by integer value, so ByExternalReference (0) and ByObjectAndName
		/// (1) must keep the same order as the business filter. The args are passed on as given,
		/// and what they mean depends on the chosen filter.
		/// </summary>
		public SlDocument(Filter filter, params object[] args)
        {
			this.targetEntity = new BlDocument((BlDocument.Filter)filter, args);
        }

		#endregion SlDocument Constructors

        #region SlDocument Public Functions

		public ValidationResult Create(out List<string> validationMessages)
		{
			// The cast keeps the integer value, so ValidationResult below must match the business
			// result in order: 0 NoPermissions, 1 AlreadyExist, 2 Error, 3 Success. Reordering
			// either enum changes what callers see.
			ValidationResult result = (ValidationResult)this.Target.Create(out validationMessages);
            
			return result;
		}

		public ValidationResult Update(out List<string> validationMessages)
		{
			ValidationResult result = (ValidationResult)this.Target.Update(out validationMessages);

			return result;
        }

        /// <summary>
        /// Archive and Unarchive use the same integer cast as Create and Update, and
        /// validationMessages comes back exactly as the business layer filled it.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            return (ValidationResult)this.Target.Archive(out validationMessages);
        }
        public ValidationResult Unarchive(out List<string> validationMessages)
        {
            return (ValidationResult)this.Target.Unarchive(out validationMessages);
        }

        #endregion SlDocument Public Functions

        #region SlDocument Operators

        /// <summary>
        /// Null maps to null; otherwise the wrapped business object held in Target is returned.
        /// </summary>
        public static implicit operator BlDocument(SlDocument document)
        {
            return document == null ? null : document.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper through the protected internal constructor, so
        /// converting the same business object twice gives two distinct SlDocument instances.
        /// </summary>
        public static implicit operator SlDocument(BlDocument document)
        {
            return document == null ? null : new SlDocument(document);
        }

        #endregion SlDocument Operators

        #region SlDocument Public Enumerators

        public enum Filter
        {
			ByExternalReference,
			ByObjectAndName
		}

		public enum ValidationResult
		{
			NoPermissions,
			AlreadyExist,
			Error,
            Success
        }

        #endregion SlDocument Public Enumerators
    }
}
