/*
 * Wraps the business-layer Stock, whose owner is given by optional user, department and location
 * links, and reaches its stock items. It offers implicit conversions in both directions. Create,
 * Update and Archive pass straight to the entity, and the entity's result is converted with
 * EnumMap.ByName. Unlike SlCategory, no base notification is raised after success.
 */
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlStock : SlAuditBase<Stock>
	{
		public int Id => Target.Id;

		public int? UserId
		{
			get { return Target.UserId; }
			set { Target.UserId = value ; }
		}

		public int? DepartmentId
		{
			get { return Target.DepartmentId; }
			set { Target.DepartmentId = value ; }
		}

		public int? LocationId
		{
			get { return Target.LocationId; }
			set { Target.LocationId = value ; }
		}

		public bool IsActive
		{
			get { return Target.IsActive; }
			set { Target.IsActive = value ; }
		}

		public bool IsDeleted
		{
			get { return Target.IsDeleted; }
			set { Target.IsDeleted = value ; }
		}

		public SlUser User
		{
			get { return Target.User; }
			set { Target.User = value ; }
		}

		public SlDepartment Department
		{
			get { return Target.Department; }
			set { Target.Department = value ; }
		}

		public SlDeliveryLocation Location
		{
			get { return Target.Location; }
			set { Target.Location = value ; }
		}

		/// <summary>
		/// Returns null for an entity with Id 0, and also when reload is requested but
		/// StockItems.Load() returns false. Otherwise the items are wrapped through
		/// SlStockItemCollection.FillList.
		/// </summary>
		public IEnumerable<SlStockItem> GetStockItems(bool reload = false)
		{
            if (Target.Id == 0)
                return null ;

            if (!reload)
				return SlStockItemCollection.FillList(Target.StockItems) ;
			else
			{
				if (Target.StockItems.Load())
					return SlStockItemCollection.FillList(Target.StockItems) ;
				else
					return null ;
			}
		}
		/// <summary>
		/// The collection is created first if it is null. Adding, and the clear flag, are then
		/// handled by SlStockItemCollection.AddItems.
		/// </summary>
		public void AddStockItems(IEnumerable<SlStockItem> items, bool clear = false)
		{
			if (Target.StockItems == null)
				Target.StockItems = new StockItemCollection() ;

			SlStockItemCollection.AddItems(Target.StockItems, items, clear) ;
		}

		/// <summary>
		/// Creates the collection on first use, so this works on a stock whose StockItems is still
		/// null.
		/// </summary>
		public void AddStockItem(SlStockItem item)
		{
			if (Target.StockItems == null)
				Target.StockItems = new StockItemCollection() ;

			Target.StockItems.Add(item) ;
		}

		public enum ValidationResult
		{
			NoPermission = 0,
			StockNotUnique = 1,
			Error = 2,
			Success = 3
		}

		public SlStock() : base()
		{
		}

		public SlStock(int id): base(id)
		{
        }

		public SlStock(Stock stock) : base(stock)
		{
		}

		/// <summary>
		/// Whatever is written to validationMessages is the entity's list, passed back unchanged.
		/// </summary>
		public SlStock.ValidationResult Create(out List<string> validationMessages)
		{
			return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
		}

        public SlStock.ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        public SlStock.ValidationResult Archive(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Archive(out validationMessages));
        }

		public static implicit operator Stock(SlStock slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		/// <summary>
		/// Each conversion builds a new wrapper, and a null entity converts to null.
		/// </summary>
		public static implicit operator SlStock(Stock blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlStock(blObject) ;
        }
	}
}
