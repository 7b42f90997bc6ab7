using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service Layer for Item Export To Csv SqlView
    /// </summary>
    public class SlQvItemExportToCsv : SlObject<QvItemExportToCsv>
    {
        #region Public Properties

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <value>
        /// The item identifier.
        /// </value>
        public int ItemId => Target.ItemId;

        /// <summary>
        /// Gets the item code.
        /// </summary>
        /// <value>
        /// The item code.
        /// </value>
        public string ItemCode => Target.ItemCode;

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        /// <value>
        /// The name of the item.
        /// </value>
        public string ItemName => Target.ItemName;

        /// <summary>
        /// Gets the item description.
        /// </summary>
        /// <value>
        /// The item description.
        /// </value>
        public string ItemDescription => Target.ItemDescription;

        /// <summary>
        /// Gets a value indicating whether this instance is purchasable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is purchasable; otherwise, <c>false</c>.
        /// </value>
        public bool ItemIsPurchasable => Target.ItemIsPurchasable;

        /// <summary>
        /// Gets a value indicating whether this instance is stockable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is stockable; otherwise, <c>false</c>.
        /// </value>
        public bool ItemIsStockable => Target.ItemIsStockable;

        /// <summary>
        /// Gets a value indicating whether this instance is an asset.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is an asset; otherwise, <c>false</c>.
        /// </value>
        public bool ItemIsAsset => Target.ItemIsAsset;

        /// <summary>
        /// Gets a value indicating whether this instance is vehicle.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is vehicle; otherwise, <c>false</c>.
        /// </value>
        public bool ItemIsVehicle => Target.ItemIsVehicle;

        /// <summary>
        /// Gets a value indicating whether [item use assignee location].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [item use assignee location]; otherwise, <c>false</c>.
        /// </value>
        public bool ItemUseAssigneeLocation => Target.ItemUseAssigneeLocation;

        /// <summary>
        /// Gets a value indicating whether this instance is delete.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is delete; otherwise, <c>false</c>.
        /// </value>
        public bool IsDelete => Target.IsDelete;

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive => Target.IsActive;

        /// <summary>
        /// Gets the name of the item category.
        /// </summary>
        /// <value>
        /// The name of the item category.
        /// </value>
        public string ItemCategoryName => Target.ItemCategoryName;

        /// <summary>
        /// Gets the item category code.
        /// </summary>
        /// <value>
        /// The item category code.
        /// </value>
        public string ItemCategoryCode => Target.ItemCategoryCode;

        /// <summary>
        /// Gets the name of the item master category.
        /// </summary>
        /// <value>
        /// The name of the item master category.
        /// </value>
        public string ItemMasterCategoryName => Target.ItemMasterCategoryName;

        /// <summary>
        /// Gets the item master category code.
        /// </summary>
        /// <value>
        /// The item master category code.
        /// </value>
        public string ItemMasterCategoryCode => Target.ItemMasterCategoryCode;

        /// <summary>
        /// Gets the supplier identifier.
        /// </summary>
        /// <value>
        /// The supplier identifier.
        /// </value>
        public int SupplierId => Target.SupplierId;

        /// <summary>
        /// Gets the supplier code.
        /// </summary>
        /// <value>
        /// The supplier code.
        /// </value>
        public string SupplierCode => Target.SupplierCode;

        /// <summary>
        /// Gets the name of the supplier.
        /// </summary>
        /// <value>
        /// The name of the supplier.
        /// </value>
        public string SupplierName => Target.SupplierName;

        /// <summary>
        /// Gets the supplier item identifier.
        /// </summary>
        /// <value>
        /// The supplier item identifier.
        /// </value>
        public int SupplierItemId => Target.SupplierItemId;

        /// <summary>
        /// Gets the supplier item code.
        /// </summary>
        /// <value>
        /// The supplier item code.
        /// </value>
        public string SupplierItemCode => Target.SupplierItemCode;

        /// <summary>
        /// Gets the supplier item description.
        /// </summary>
        /// <value>
        /// The supplier item description.
        /// </value>
        public string SupplierItemDescription => Target.SupplierItemDescription;

        /// <summary>
        /// Gets the supplier item price.
        /// </summary>
        /// <value>
        /// The supplier item price.
        /// </value>
        public decimal? SupplierItemPrice => Target.SupplierItemPrice;

        /// <summary>
        /// Gets a value indicating whether [supplier item has identifier].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [supplier item has identifier]; otherwise, <c>false</c>.
        /// </value>
        public bool SupplierItemHasIdentifier => Target.SupplierItemHasIdentifier;

        /// <summary>
        /// Gets the supplier item unit of measure.
        /// </summary>
        /// <value>
        /// The supplier item unit of measure.
        /// </value>
        public string SupplierItemUnitOfMeasure => Target.SupplierItemUnitOfMeasure;

        /// <summary>
        /// Gets the size of the supplier item distribution.
        /// </summary>
        /// <value>
        /// The size of the supplier item distribution.
        /// </value>
        public int SupplierItemDistributionSize => Target.SupplierItemDistributionSize;

        /// <summary>
        /// Gets a value indicating whether [supplier item is active].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [supplier item is active]; otherwise, <c>false</c>.
        /// </value>
        public bool SupplierItemIsActive => Target.SupplierItemIsActive;

        /// <summary>
        /// Gets a value indicating whether [supplier item is deleted].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [supplier item is deleted]; otherwise, <c>false</c>.
        /// </value>
        public bool SupplierItemIsDeleted => Target.SupplierItemIsDeleted;

        /// <summary>
        /// Gets the name of the make company.
        /// </summary>
        /// <value>
        /// The name of the make company.
        /// </value>
        public string MakerName => Target.MakerName;

        /// <summary>
        /// Gets the GL code.
        /// </summary>
        /// <value>
        /// The GL code.
        /// </value>
        public string GLCode => Target.GLCode;

        /// <summary>
        /// Gets the GLDescription
        /// </summary>
        public string GLDescription => Target.GLDescription;

        /// <summary>
        /// Gets the Tax code.
        /// </summary>
        /// <value>
        /// The tax code.
        /// </value>
        public string TaxCode => Target.TaxCode;

        /// <summary>
        /// Gets the item created by user identifier
        /// </summary>
        /// <value>
        /// The item created by user identifier
        /// </value>
        public int CreatedBy => Target.CreatedBy;

        /// <summary>
        /// Gets the item modified by user identifier
        /// </summary>
        /// <value>
        /// The item modified by user identifier
        /// </value>
        public int ModifiedBy => Target.ModifiedBy;

        /// <summary>
        /// Gets the item create date
        /// </summary>
        /// <value>
        /// The item create date
        /// </value>
        public DateTime? CreatedOn => Target.CreatedOn;

        /// <summary>
        /// Gets the item modify date
        /// </summary>
        /// <value>
        /// The item modify date
        /// </value>
        public DateTime? ModifiedOn => Target.ModifiedOn;

        /// <summary>
        /// Gets the modified by name.
        /// </summary>
        /// <value>
        /// The name of the modified by.
        /// </value>
        public string ModifiedByName => Target.ModifiedByName;

        /// <summary>
        /// Gets the created by name.
        /// </summary>
        /// <value>
        /// The name of the created by.
        /// </value>
        public string CreatedByName => Target.CreatedByName;

        /// <summary>
        /// Gets the company code.
        /// </summary>
        /// <value>
        /// The company code.
        /// </value>
        public string CompanyCode => Target.CompanyCode;

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvItemExportToCsv" /> class.
        /// </summary>
        /// <param name="qvItemExportTocsv">The qv item export tocsv.</param>
        public SlQvItemExportToCsv(QvItemExportToCsv qvItemExportTocsv)
            : base(qvItemExportTocsv)
        {
        }

        #endregion Constructor

        #region Implicit Operator

        /// <summary>
        /// Converts the service layer object to the query object.
        /// </summary>
        /// <param name="slQvItemExportToCsv">The sl qv item export to CSV.</param>
        /// <returns></returns>
        public static implicit operator QvItemExportToCsv(SlQvItemExportToCsv slQvItemExportToCsv)
        {
            // Returns the wrapped row itself, not a copy, and maps a null wrapper to null. Every
            // property in this class is a plain pass-through read on each access with nothing
            // cached. Any change to the returned query object is therefore what this wrapper
            // reports next.
            return slQvItemExportToCsv == null ? null : slQvItemExportToCsv.Target;
        }

        /// <summary>
        /// Converts the query object to the service layer object.
        /// </summary>
        /// <param name="qvItemExportToCsv">The qv item export to CSV.</param>
        /// <returns></returns>
        public static implicit operator SlQvItemExportToCsv(QvItemExportToCsv qvItemExportToCsv)
        {
            // This class has no parameterless constructor, so each instance is built around a row,
            // either directly or through this conversion. A null row converts to null rather than
            // to a wrapper. Every non-null conversion creates a new wrapper.
            return qvItemExportToCsv == null ? null : new SlQvItemExportToCsv(qvItemExportToCsv);
        }

        #endregion Implicit Operator
    }
}
