using System.Collections.Generic;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	/// Two department delivery location rows count as equal when their DeliveryLocationId matches, whatever else differs; a null
	/// argument throws.
	/// </summary>
	public class DepartmentDeliveryLocationDeliveryLocationEqualityComparer : IEqualityComparer<DepartmentDeliveryLocation>
	{
		public bool Equals(DepartmentDeliveryLocation location1, DepartmentDeliveryLocation location2)
		{
			return location1.DeliveryLocationId == location2.DeliveryLocationId;
		}

		public int GetHashCode(DepartmentDeliveryLocation obj)
		{
			return obj.DeliveryLocationId.GetHashCode();
		}
	}
}
