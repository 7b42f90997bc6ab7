using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.UI.WebControls;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Constants;
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	/// <summary>Represent a service layer asset ownership object.</summary>
	public class SlAssetOwnership : SlObject<AssetOwnership>
    {
        #region Public Properties

        /// <summary>The target object's id.</summary>
        public int Id
        {
			// Read-only. Only the target assigns the Id.
			get { return Target.Id; }
		}

        /// <summary>The target object's user id.</summary>
		public int? UserId
        {
			// All three owner ids are nullable, and nothing in this wrapper checks which of them,
			// or how many, are set.
			get { return Target.UserId; }
			set { Target.UserId = value; }
		}

        /// <summary>The target object's department id.</summary>
		public int? DepartmentId
        {
			get { return Target.DepartmentId; }
			set { Target.DepartmentId = value; }
		}

        /// <summary>The target object's location id.</summary>
		public int? LocationId
        {
			get { return Target.LocationId; }
			set { Target.LocationId = value; }
		}

        /// <summary>The target object's is active.</summary>
		public bool IsActive
        {
			get { return Target.IsActive; }
			set { Target.IsActive = value; }
		}

        /// <summary>The target object's is deleted.</summary>
		public bool IsDeleted
        {
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value; }
		}

        /// <summary>The target object's type.</summary>
		public OwnershipType Type
        {
			// Type has no setter here, so it cannot be changed through this wrapper.
			get { return (OwnershipType)Target.Type; }
		}

        /// <summary>The target object's user.</summary>
		public SlUser User
        {
			get { return (SlUser)Target.User; }
			set { Target.User = (User)value; }
		}

        /// <summary>The target object's department.</summary>
		public SlDepartment Department
        {
			get { return (SlDepartment)Target.Department; }
			set { Target.Department = (Department)value; }
		}

        /// <summary>The target object's location.</summary>
		public SlDeliveryLocation Location
        {
			get { return (SlDeliveryLocation)Target.Location; }
			set { Target.Location = (DeliveryLocation)value; }
		}

		#endregion
        #region Constructors

		/// <summary>Create a new service layer asset ownership object.</summary>
		public SlAssetOwnership()
        {
		}

		/// <summary>Create a service layer item based on existing asset ownership id in the database.</summary>
		public SlAssetOwnership(int id)
            : base(id)
        {
		}

		/// <summary>Create a service layer asset ownership object from a business layer asset ownership object.</summary>
		public SlAssetOwnership(AssetOwnership assetOwnership)
            : base(assetOwnership)
        {
		}

		#endregion
        #region Public Virtual Methods

		public override void LoadLinkedData()
        {
			Target.LoadLinkedData();
		}

		#endregion
        #region Target Virtual Methods

		/// <summary>
		/// Update is the only persisting method this class declares.
		/// </summary>
		public ValidationResult Update(out List<string> validationMessages)
        {
			return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
		}

		#endregion
        #region Casting Methods

		/// <summary>Cast service layer asset ownership object to a business layer asset ownership object.</summary>
		public static implicit operator AssetOwnership(SlAssetOwnership slObject)
        {
			// Null maps to null both ways.
			return slObject == null ? null : slObject.Target;
		}

		/// <summary>Cast business layer asset ownership object to a service layer asset ownership object.</summary>
		public static implicit operator SlAssetOwnership(AssetOwnership blObject)
        {
			// Every cast creates a new wrapper instance around the given object.
			return blObject == null ? null : new SlAssetOwnership(blObject);
		}

		#endregion
        #region Nested Types

		/// <summary>The kind of owner an asset is assigned to.</summary>
		public enum OwnershipType
        {
			/// <summary>
			/// Values start at 1, so a default (0) OwnershipType matches no named member. Keep the
			/// explicit numbers when adding members.
			/// </summary>
			User = 1,
			Department = 2,
			Location = 3,
		}

		/// <summary>The validation result that is two-way dependent between the service layer and presentation layers.</summary>
		public enum ValidationResult
        {
			/// <summary>
			/// These members are numbered 0 to 4 in declaration order, and both layers depend on
			/// them. Inserting a member would renumber the ones after it.
			/// </summary>
			NoPermission,
			Error,
			Success,
			OwnershipError,
			UsageError,
		}

		#endregion
    }
}
