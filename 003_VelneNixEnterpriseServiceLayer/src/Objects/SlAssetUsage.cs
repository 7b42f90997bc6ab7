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
	/// <summary>Represent a service layer asset usage object.</summary>
	public class SlAssetUsage : SlObject<AssetUsage>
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
			// UserId, DepartmentId and LocationId are all nullable, and this wrapper does not
			// check that any of them, or only one, is set.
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
			// The location is a delivery location on both sides of the cast.
			get { return (SlDeliveryLocation)Target.Location; }
			set { Target.Location = (DeliveryLocation)value; }
		}

		#endregion
        #region Constructors

		/// <summary>Create a new service layer asset usage object.</summary>
		public SlAssetUsage()
        {
		}

		/// <summary>Create a service layer item based on existing asset usage id in the database.</summary>
		public SlAssetUsage(int id)
            : base(id)
        {
		}

		/// <summary>Create a service layer asset usage object from a business layer asset usage object.</summary>
		public SlAssetUsage(AssetUsage assetUsage)
            : base(assetUsage)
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
		/// Update is the only persisting method this class declares. The business layer result is
		/// returned as this class's ValidationResult.
		/// </summary>
		public ValidationResult Update(out List<string> validationMessages)
        {
			return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
		}

		#endregion
        #region Casting Methods

		/// <summary>Cast service layer asset usage object to a business layer asset usage object.</summary>
		public static implicit operator AssetUsage(SlAssetUsage slObject)
        {
			// Null maps to null both ways.
			return slObject == null ? null : slObject.Target;
		}

		/// <summary>Cast business layer asset usage object to a service layer asset usage object.</summary>
		public static implicit operator SlAssetUsage(AssetUsage blObject)
        {
			// Every cast creates a new wrapper, so wrappers of one AssetUsage are not
			// reference-equal.
			return blObject == null ? null : new SlAssetUsage(blObject);
		}

		#endregion
        #region Nested Types

		/// <summary>The validation result that is two-way dependent between the service layer and presentation layers.</summary>
		public enum ValidationResult
        {
			/// <summary>
			/// Values follow declaration order (0, 1, 2), and the presentation layer relies on
			/// them. Append new members rather than inserting them.
			/// </summary>
			NoPermission,
			Error,
			Success,
		}

		#endregion
    }
}
