using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Report DTO Object for Stock Item Instance
    /// </summary>
    public class SlQvStockItemInstanceInfo : SlObject<QvStockItemInstanceInfo>
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id => Target.Id;

        /// <summary>
        /// Stock Item Make ID
        /// </summary>
        public int? MakerId => Target.MakerId;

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
        public string Code => Target.Code;

        /// <summary>
        /// Gets the item name.
        /// </summary>
        /// <value>
        /// The item name.
        /// </value>
        public string ItemName => Target.ItemName;

        /// <summary>
        /// Gets the item description.
        /// </summary>
        /// <value>
        /// The item description.
        /// </value>
        public string Description => Target.Description;

        /// <summary>
        /// Gets the item make.
        /// </summary>
        /// <value>
        /// The item make.
        /// </value>
        public string ItemMake => Target.ItemMake;

        /// <summary>
        /// Gets the stock instance identifier.
        /// </summary>
        /// <value>
        /// The stock instance identifier.
        /// </value>
        public string Identifier => Target.Identifier;

        /// <summary>
        /// Gets the location identifier.
        /// </summary>
        /// <value>
        /// The location identifier.
        /// </value>
        public int? LocationId => Target.LocationId;

        /// <summary>
        /// Gets the name of the location.
        /// </summary>
        /// <value>
        /// The name of the location.
        /// </value>
        public string LocationName => Target.LocationName;

        /// <summary>
        /// Located At property - the location name, followed by the responsible user or, if user is empty, the department.
        /// If department is also empty, only the location name is returned.
        /// </summary>
        public string LocatedAt => $"{LocationName}{(string.IsNullOrEmpty(UserFullName) ? string.IsNullOrEmpty(DepartmentName) ? string.Empty : $" / {DepartmentName}" : $" / {UserFullName}")}";

        /// <summary>
        /// Used By property - basically indicating the responsible user or department for the item. If user is empty, department name will be returned.
        /// If department is also empty, an empty string is returned.
        /// </summary>
        public string UsedBy => !string.IsNullOrEmpty(UserFullName) ? UserFullName : !string.IsNullOrEmpty(DepartmentName) ? DepartmentName : string.Empty;

        /// <summary>
        /// Gets the department name.
        /// </summary>
        /// <value>
        /// The department name.
        /// </value>
        public string DepartmentName => Target.DepartmentName;

        /// <summary>
        /// Gets the name of the user full.
        /// </summary>
        /// <value>
        /// The name of the user full.
        /// </value>
        public string UserFullName => Target.UserFullName;

        /// <summary>
        /// Gets the item account identifier.
        /// </summary>
        /// <value>
        /// The item account identifier.
        /// </value>
        public int ItemAccountId => Target.ItemAccountId;

        /// <summary>
        /// Gets the name of the item account.
        /// </summary>
        /// <value>
        /// The name of the item account.
        /// </value>
        public string ItemAccountName => Target.ItemAccountName;

        /// <summary>
        /// Gets the service date.
        /// </summary>
        /// <value>
        /// The service date.
        /// </value>
        public DateTime? ServiceDate => Target.ServiceDate;

        /// <summary>
        /// Gets the expiration date.
        /// </summary>
        /// <value>
        /// The expiration date.
        /// </value>
        public DateTime? ExpirationDate => Target.ExpirationDate;

        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <value>
        /// The information.
        /// </value>
        public string Information => Target.Information;

        /// <summary>
        /// Gets the stock identifier.
        /// </summary>
        /// <value>
        /// The stock identifier.
        /// </value>
        public int StockId => Target.StockId;

        /// <summary>
        /// Department that is Using this Item
        /// </summary>
        public int? DepartmentId => Target.DepartmentId;

        /// <summary>
        /// Gets the owner department identifier.
        /// </summary>
        /// <value>
        /// The owner department identifier.
        /// </value>
        public int? OwnerDepartmentId => Target.OwnerDepartmentId;

        /// <summary>
        /// Gets the operator user identifier.
        /// </summary>
        /// <value>
        /// The operator user identifier.
        /// </value>
        public int? OperatorUserId => Target.OperatorUserId;

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public int? UserId => Target.UserId;

        /// <summary>
        /// Gets the stock item batch identifier.
        /// </summary>
        /// <value>
        /// The stock item batch identifier.
        /// </value>
        public int StockItemBatchId => Target.StockItemBatchId;

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        /// <value>
        /// The name of the category.
        /// </value>
        public string CategoryName => Target.CategoryName;

        /// <summary>
        /// Gets a value indicating whether this instance is service date required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is service date required; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceDateRequired => Target.IsServiceDateRequired;

        /// <summary>
        /// Gets a value indicating whether this instance is expiration date required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is expiration date required; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpirationDateRequired => Target.IsExpirationDateRequired;

        /// <summary>
        /// Gets a value indicating whether this instance is identifier required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is identifier required; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdentifierRequired => Target.IsIdentifierRequired;

        /// <summary>
        /// Gets a value indicating whether this instance is storage location.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is storage location; otherwise, <c>false</c>.
        /// </value>
        public bool IsStorageLocation => Target.IsStorageLocation;

        /// <summary>
        /// Gets a value indicating whether this instance is owner available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is owner available; otherwise, <c>false</c>.
        /// </value>
        public bool IsOwnerAvailable => Target.IsOwnerAvailable;

        /// <summary>
        /// Gets a value indicating whether this instance is operator available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is operator available; otherwise, <c>false</c>.
        /// </value>
        public bool IsOperatorAvailable => Target.IsOperatorAvailable;

        /// <summary>
        /// Gets the name of the operator user full.
        /// </summary>
        /// <value>
        /// The name of the operator user full.
        /// </value>
        public string OperatorUserFullName => Target.OperatorUserFullName;

        /// <summary>
        /// Gets the name of the owner department.
        /// </summary>
        /// <value>
        /// The name of the owner department.
        /// </value>
        public string OwnerDepartmentName => Target.OwnerDepartmentName;

        /// <summary>
        /// Gets the stock requisition identifier.
        /// </summary>
        /// <value>
        /// The stock requisition identifier.
        /// </value>
        public int StockRequisitionId => Target.StockRequisitionId;

        /// <summary>
        /// Gets the requisition number.
        /// </summary>
        /// <value>
        /// The requisition number.
        /// </value>
        public string RequisitionNumber => Target.RequisitionNumber;

        /// <summary>
        /// Gets the received date.
        /// </summary>
        /// <value>
        /// The received date.
        /// </value>
        public DateTime ReceivedDate => Target.ReceivedDate;

        /// <summary>
        /// Gets the batch identifier.
        /// </summary>
        /// <value>
        /// The batch identifier.
        /// </value>
        public string BatchIdentifier => Target.BatchIdentifier;

        /// <summary>
        /// The stock item distribution for the item, if it has one.
        /// </summary>
        /// <value>
        /// The stock item distribution.
        /// </value>
        public int StockItemDistributionId => Target.StockItemDistributionId;

        /// <summary>
        /// Gets the location section identifier.
        /// </summary>
        /// <value>
        /// The location section identifier.
        /// </value>
        public int LocationSectionId => Target.LocationSectionId;

        /// <summary>
        /// Gets a value indicating whether this instance is booked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is booked; otherwise, <c>false</c>.
        /// </value>
        public bool Booked => Target.Booked;

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive => Target.IsActive;

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeleted => Target.IsDeleted;

        /// <summary>
        /// Gets a value indicating whether this instance is shipped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is shipped; otherwise, <c>false</c>.
        /// </value>
        public bool IsShipped => Target.IsShipped;

        /// <summary>
        /// Gets the unit of measure.
        /// </summary>
        /// <value>
        /// The unit of measure.
        /// </value>
        public string UnitOfMeasure => Target.UnitOfMeasure;

        /// <summary>
        /// Gets the unit of measure identifier.
        /// </summary>
        /// <value>
        /// The unit of measure identifier.
        /// </value>
        public int UnitOfMeasureId => Target.UnitOfMeasureId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvStockItemInstanceInfo"/> class.
        /// </summary>
        public SlQvStockItemInstanceInfo() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvStockItemInstanceInfo" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public SlQvStockItemInstanceInfo(int id)
              : base(id) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvStockItemInstanceInfo"/> class.
        /// </summary>
        /// <param name="qvStockItemInstanceInfo">The qv stock item instance information.</param>
        public SlQvStockItemInstanceInfo(QvStockItemInstanceInfo qvStockItemInstanceInfo)
            : base(qvStockItemInstanceInfo) { }

        /// <summary>
        /// Perform an implicit conversion from <see cref="SlQvStockItemInstanceInfo"/> to <see cref="QvStockItemInstanceInfo"/>.
        /// </summary>
        /// <param name="slqvStockItemInstanceInfo">The sl qv stock item instance information.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator QvStockItemInstanceInfo(SlQvStockItemInstanceInfo slqvStockItemInstanceInfo)
        {
            // Returns the wrapped row itself and maps a null wrapper to null. LocatedAt and UsedBy
            // are recomputed from UserFullName, DepartmentName and LocationName on every read.
            // They follow any later change made through the returned object. For example, clearing
            // the user name switches them to the department name.
            return slqvStockItemInstanceInfo == null ? null : slqvStockItemInstanceInfo.Target;
        }

        /// <summary>
        /// Perform an implicit conversion from <see cref="QvStockItemInstanceInfo"/> to <see cref="SlQvStockItemInstanceInfo"/>.
        /// </summary>
        /// <param name="qvStockItemInstanceInfo">The qv stock item instance information.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator SlQvStockItemInstanceInfo(QvStockItemInstanceInfo qvStockItemInstanceInfo)
        {
            // Goes through the row constructor, never the id constructor, so the wrapper reads the
            // given row as is. A null row gives a null wrapper, and every non-null conversion
            // creates a new wrapper.
            return qvStockItemInstanceInfo == null ? null : new SlQvStockItemInstanceInfo(qvStockItemInstanceInfo);
        }

        /// <summary>
        /// Check User Roles (can View Stock)
        /// </summary>
        public bool CanViewStock()
        {
            // The role check belongs to the wrapped row. The wrapper forwards its answer unchanged
            // and adds no rule of its own.
            return Target.CanViewStock();
        }

        /// <summary>
        /// Check User Roles (can Update Stock)
        /// </summary>
        public bool CanUpdateStock()
        {
            // Same as CanViewStock: the wrapped row decides, and the result is passed through
            // untouched.
            return Target.CanUpdateStock();
        }
    }
}
