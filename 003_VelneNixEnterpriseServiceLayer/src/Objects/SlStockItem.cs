/*
 * Wraps the business-layer StockItem: one item held in one stock, with its actual, requested and
 * min/max/reorder quantities and read-only item details. Instances come from an id, an entity, or
 * a stock-and-item filter. Create, Update and Delete go straight to the entity and have their
 * results converted with EnumMap.ByName. Permission checks also pass straight through to the
 * entity.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlStockItem : SlAuditBase<StockItem>
	{
        public enum Filter
        {
            /// <summary>
            /// The numeric value is cast to StockItem.Filter in the filter constructor, so it must
            /// match the entity's member.
            /// </summary>
            ByStockAndItem = 0
        }

		public enum ValidationResult
		{
			NoPermission = 0,
            StockAndItemNotUnique = 1,
			MinGreaterThanMax = 2,
			Error = 3,
			Success = 4
		}

		public int Id => Target.Id;

		[Required]
		public int StockId
		{
			get { return Target.StockId; }
			set { Target.StockId = value ; }
		}

		/// <summary>
		/// Reads and writes the same Target.ItemId as ItemId below, so setting either one changes
		/// both.
		/// </summary>
		[Required]
		public int SupplierItemId
		{
			get { return Target.ItemId; }
			set { Target.ItemId = value ; }
		}

		/// <summary>
		/// The Range attribute limits the value to between 0 and int.MaxValue only when
		/// data-annotation validation is run. The setter itself accepts any decimal.
		/// </summary>
		[Required, Range(0, 2147483647)]
		public decimal ActualQuantity
		{
			get { return Target.ActualQuantity; }
			set { Target.ActualQuantity = value ; }
		}

        public decimal RequestedByBaseUOMQuantity
        {
            get { return Target.RequestedByBaseUOMQuantity; }
            set { Target.RequestedByBaseUOMQuantity = value; }
        }

        public decimal RequestedFromBaseUOMQuantity
        {
            get { return Target.RequestedFromBaseUOMQuantity; }
            set { Target.RequestedFromBaseUOMQuantity = value; }
        }

        /// <summary>
        /// MinQuantity, MaxQuantity and PointOfReorderQty are nullable, so null means no value is
        /// set. The entity has a MinGreaterThanMax result in ValidationResult.
        /// </summary>
        public decimal? MinQuantity
        {
            get { return Target.MinQuantity; }
            set { Target.MinQuantity = value ; }
        }

        public decimal? MaxQuantity
        {
            get { return Target.MaxQuantity; }
            set { Target.MaxQuantity = value ; }
        }

        public decimal? PointOfReorderQty
        {
            get { return Target.PointOfReorderQty; }
            set { Target.PointOfReorderQty = value ; }
        }

		public string ItemName
		{
			get { return Target.ItemName; }
		}

		public string ItemCode
		{
			get { return Target.ItemCode; }
		}

		public bool IsIdentifierRequired
		{
			get { return Target.IsIdentifierRequired; }
		}

		public bool IsExpirationDateRequired
		{
			get { return Target.IsExpirationDateRequired; }
		}

		public bool IsServiceDateRequired
		{
			get { return Target.IsServiceDateRequired; }
		}

		public string ItemUnitOfMeasure
		{
			get { return Target.ItemUnitOfMeasure; }
		}

		public string Location
		{
			get { return Target.Location; }
		}

		public string NotificationFlag
		{
			get { return Target.NotificationFlag; }
			set { Target.NotificationFlag = value ; }
		}

		public int? ItemAccountId
		{
			get { return Target.ItemAccountId; }
		}

		public string ItemAccountName
		{
			get { return Target.ItemAccountName; }
		}

		public string ItemMake
		{
			get { return Target.ItemMake; }
		}

		public int LocationId
		{
			get { return Target.LocationId; }
		}

		public int ItemId
		{
			get { return Target.ItemId; }
			set { Target.ItemId = value ; }
        }

		public SlStockItem() : base()
		{
		}

		public SlStockItem(int id): base(id)
		{
        }

		public SlStockItem(StockItem stockItem) : base(stockItem)
		{
		}

        /// <summary>
        /// args are passed unchanged to the StockItem constructor and must suit the chosen filter.
        /// </summary>
        public SlStockItem(SlStockItem.Filter filter, params object[] args)
        {
            targetEntity = new StockItem((StockItem.Filter)filter, args);
        }

        public SlStockItem.ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        public SlStockItem.ValidationResult Update(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        /// <summary>
        /// This overload returns a mapped result along with messages. The parameterless one below
        /// returns only the entity's bool.
        /// </summary>
        public SlStockItem.ValidationResult Delete(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Delete(out validationMessages));
        }

        public bool Delete()
        {
            return Target.Delete() ;
        }

        /// <summary>
        /// A null wrapper converts to null, and the object cast keeps the null test on reference
        /// equality.
        /// </summary>
        public static implicit operator StockItem(SlStockItem slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		public static implicit operator SlStockItem(StockItem blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlStockItem(blObject) ;
        }

        public bool CanView()
        {
            return Target.CanView();
        }

        public bool CanUpdate()
        {
            return Target.CanUpdate();
        }
    }
}
