/*
 * Wraps the business-layer DepartmentDeliveryLocation in a service-layer object that reads and
 * writes its department and delivery-location links through Target. It also offers implicit
 * conversions in both directions. The location's name, address and delivery company are exposed
 * read-only.
 */
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlDepartmentDeliveryLocation : SlObject<DepartmentDeliveryLocation>
	{
		public enum ValidationResult
		{
			NoPermission = 0,
			Error = 3,
			Success = 4
		}

		public int Id => Target.Id;

		public int DepartmentId
		{
			get { return Target.DepartmentId; }
			set { Target.DepartmentId = value ; }
		}

		public int DeliveryLocationId
		{
			get { return Target.DeliveryLocationId; }
			set { Target.DeliveryLocationId = value ; }
		}

		public string DeliveryLocationName
		{
			get { return Target.DeliveryLocationName; }
		}

		public string DeliveryLocationAddress
		{
			get { return Target.DeliveryLocationAddress; }
		}

		public int? DeliveryCompanyId
		{
			get { return Target.DeliveryCompanyId; }
		}

		/// <summary>
		/// Writes straight to the entity. Nothing here clears the flag on this department's other
		/// locations.
		/// </summary>
		public bool DefaultLocation
		{
			get { return Target.DefaultLocation; }
			set { Target.DefaultLocation = value ; }
		}

		public SlDepartment Department
		{
			get { return Target.Department; }
			set { Target.Department = value ; }
		}

		public SlDeliveryLocation DeliveryLocation
		{
			get { return Target.DeliveryLocation; }
			set { Target.DeliveryLocation = value ; }
		}

		public SlDepartmentDeliveryLocation() : base()
		{
		}

		public SlDepartmentDeliveryLocation(int id): base(id)
		{
        }

		/// <summary>
		/// This constructor is protected internal, but the public implicit operator below calls it,
		/// so callers outside the assembly can still wrap an entity by conversion.
		/// </summary>
		protected internal SlDepartmentDeliveryLocation(DepartmentDeliveryLocation departmentDeliveryLocation) : base(departmentDeliveryLocation)
		{
		}

		/// <summary>
		/// A null wrapper converts to null, and the object cast keeps the comparison on reference
		/// equality.
		/// </summary>
		public static implicit operator DepartmentDeliveryLocation(SlDepartmentDeliveryLocation slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		public static implicit operator SlDepartmentDeliveryLocation(DepartmentDeliveryLocation blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlDepartmentDeliveryLocation(blObject) ;
        }
	}
}
