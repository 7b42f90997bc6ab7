using System.Collections.Generic;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	/// Two department store location rows count as equal when their DeliveryLocationId matches, whatever else differs; a null
	/// argument throws.
	/// </summary>
	public class DepartmentStoreLocationStoreLocationEqualityComparer : IEqualityComparer<DepartmentStoreLocation>
	{
		public bool Equals(DepartmentStoreLocation location1, DepartmentStoreLocation location2)
		{
			return location1.DeliveryLocationId == location2.DeliveryLocationId;
		}

		public int GetHashCode(DepartmentStoreLocation obj)
		{
			return obj.DeliveryLocationId.GetHashCode();
		}
	}
}
