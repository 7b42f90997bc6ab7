/*
 * Treats two ItemCategory objects as equal when their CategoryId matches, so sets or Distinct keep
 * one entry per category.
 */
using System.Collections.Generic;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	public class ItemCategoryCategoryEqualityComparer : IEqualityComparer<ItemCategory>
	{
		public bool Equals(ItemCategory itemCategory1, ItemCategory itemCategory2)
		{
			return itemCategory1.CategoryId == itemCategory2.CategoryId;
		}

		public int GetHashCode(ItemCategory obj)
		{
			return obj.CategoryId.GetHashCode();
		}
	}
}
