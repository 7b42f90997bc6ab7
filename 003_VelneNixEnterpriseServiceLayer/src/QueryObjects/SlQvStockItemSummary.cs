/*
 * Gives a service-layer view of a stock item summary for one item, location and item account, all
 * read from Target. It covers quantities and their sums, descriptive item and location fields,
 * reorder thresholds and notification flags. An instance can be built empty, from an id, from an
 * existing query object, or from the item, location and item account ids. Permission checks are
 * passed on to the target, and implicit conversions wrap and unwrap the query object with null
 * kept as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvStockItemSummary : SlObject<QvStockItemSummary>
    {
        /// <summary>
        /// Numbering starts at 1, so the members run Min 1, BackOrder 2, Downtrend 3, Max 4,
        /// PointOfReorder 5. The default value 0 names no member.
        /// </summary>
        public enum NotificationTypeEnum
        {
            Min = 1,
            BackOrder,
            Downtrend,
            Max,
            PointOfReorder
        }

        public int ItemId => Target.ItemId;
        public int LocationId => Target.LocationId;
        public int ItemAccountId => Target.ItemAccountId;

        public decimal BookedQuantity => Target.BookedQuantity;
        public decimal ActualQuantity => Target.ActualQuantity;
        public decimal Quantity => Target.Quantity;
        public decimal RequestedByQuantity => Target.RequestedByQuantity;
        public decimal RequestedFromQuantity => Target.RequestedFromQuantity;

        public string LocationName => Target.LocationName;
        public string ItemAccountName => Target.ItemAccountName;
        public bool IsIdentifierRequired => Target.IsIdentifierRequired;
        public bool IsExpirationDateRequired => Target.IsExpirationDateRequired;
        public bool IsServiceDateRequired => Target.IsServiceDateRequired;

        public string ItemMake => Target.ItemMake;
        public string ItemName => Target.ItemName;
        public string CategoryName => Target.CategoryName;
        public string ItemCode => Target.ItemCode;

        public bool IsStorageLocation => Target.IsStorageLocation;
       
        public decimal ActualQuantitySum => Target.ActualQuantitySum;
        public decimal QuantitySum => Target.QuantitySum;

        public decimal RequestedByQuantitySum => Target.RequestedByQuantitySum;
        public decimal RequestedFromQuantitySum => Target.RequestedFromQuantitySum;
        public decimal SentToQuantitySum => Target.SentToQuantitySum;
        public decimal BaseUOMSentTo => Target.BaseUOMSentTo;


        public decimal? MinimumQuantity => Target.MinimumQuantity;
        public decimal? MaximumQuantity => Target.MaximumQuantity;
        public decimal? PointOfReorderQuantity => Target.PointOfReorderQuantity;

        public string NotificationFlag => Target.NotificationFlag;
        /// <summary>
        /// These five boolean flags match the five NotificationTypeEnum members by name, but no
        /// code here links a flag to its member.
        /// </summary>
        public bool BackorderFlag => Target.BackorderFlag;
        public bool MinimumFlag => Target.MinimumFlag;
        public bool DowntrendFlag => Target.DowntrendFlag;
        public bool MaximumFlag => Target.MaximumFlag;
        public bool PointOfReorderFlag => Target.PointOfReorderFlag;

        public string UnitOfMeasure => Target.UnitOfMeasure;

        public SlQvStockItemSummary() { }

        public SlQvStockItemSummary(int id) : base(id) { }

        public SlQvStockItemSummary(QvStockItemSummary qvStockItem) : base(qvStockItem) { }
        /// <summary>
        /// This constructor does not pass an argument to a base constructor. The base parameterless
        /// constructor runs first, and then targetEntity is set directly to a new
        /// QvStockItemSummary built from the three ids.
        /// </summary>
        public SlQvStockItemSummary(int itemId, int locationId, int itemAccountId)
        {
            targetEntity = new QvStockItemSummary(itemId, locationId, itemAccountId);
        }

        public static implicit operator QvStockItemSummary(SlQvStockItemSummary slQvStockItem)
        {
            return slQvStockItem?.Target;
        }

        public static implicit operator SlQvStockItemSummary(QvStockItemSummary QvStockItem)
        {
            return QvStockItem == null ? null : new SlQvStockItemSummary(QvStockItem);
        }

        public bool CanView()
        {
            return Target.CanView();
        }

        /// <summary>
        /// The cast binds the call to PersistentEntity's CanUpdate. This differs from calling it on
        /// Target directly only if QvStockItemSummary hides that method.
        /// </summary>
        public bool CanUpdate()
        {
            return ((PersistentEntity)Target).CanUpdate();
        }
    }
}
