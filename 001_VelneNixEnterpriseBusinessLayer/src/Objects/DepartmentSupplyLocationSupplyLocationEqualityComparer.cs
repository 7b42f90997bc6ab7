using System.Collections.Generic;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	/// Two department supply location rows count as equal when their LocationId matches, whatever else differs; a null
	/// argument throws.
	/// </summary>
	public class DepartmentSupplyLocationSupplyLocationEqualityComparer : IEqualityComparer<DepartmentSupplyLocation>
	{
		public bool Equals(DepartmentSupplyLocation location1, DepartmentSupplyLocation location2)
		{
			return location1.LocationId == location2.LocationId;
		}

		public int GetHashCode(DepartmentSupplyLocation obj)
		{
			return obj.LocationId.GetHashCode();
		}
	}
}
