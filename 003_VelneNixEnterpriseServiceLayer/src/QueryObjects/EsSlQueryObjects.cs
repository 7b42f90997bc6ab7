/*
 * Wraps business-layer query view records in service-layer objects by delegating every property to
 * the `Target` record held by the `SlObject` base. Each wrapper keeps no fields of its own, so a
 * property read always returns whatever the wrapped record holds at that moment. Every wrapper has
 * implicit conversions in both directions, so callers can pass either form, and a null on one side
 * converts to null on the other. Most members are read-only pass-throughs. Two setters write
 * through to the record, and two supplier-code properties cast record values to enum types nested
 * in `SlSupplier`.
 */
using System;
using VelneNix.Shared.ServiceLayer.Base;
using QvFleetFuelCosts = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvFleetFuelCosts;
using QvStockItemDistribution = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvStockItemDistribution;
using QvStockRequisitionItem = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvStockRequisitionItem;
using QvStockRequisitionItemInstanceInfo = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvStockRequisitionItemInstanceInfo;
using QvStockRoomShipment = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvStockRoomShipment;
using QvSupplierCode = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvSupplierCode;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service-layer view of a stock item distribution row, which joins batch, location, item,
    /// account and requisition data into one flat read model. Every property dereferences `Target`
    /// without a null check, so the wrapper needs a record attached before any member is read.
    /// </summary>
    public class SlQvStockItemDistribution : SlObject<QvStockItemDistribution>
    
    {
        public int Id => this.Target.Id;
/// <summary>
/// `MakerId`, `DepartmentId` and `UserId` are nullable while the other ids are plain ints, so
/// callers must handle a missing maker, department or user.
/// </summary>
public int? MakerId => this.Target.MakerId;
public int ItemId => this.Target.ItemId;
public string MakerName => this.Target.MakerName;
public int LocationId => this.Target.LocationId;
public int ExternalStockRequisitionItemId => this.Target.ExternalStockRequisitionItemId;
public int UnitOfMeasureId => this.Target.UnitOfMeasureId;
public int StockItemBatchParentId => this.Target.StockItemBatchParentId;
public string BatchIdentifier => this.Target.BatchIdentifier;
public DateTime? BatchExpirationDate => this.Target.BatchExpirationDate;
public DateTime? BatchServiceDate => this.Target.BatchServiceDate;
public string BatchComment => this.Target.BatchComment;
public decimal BatchQuantity => this.Target.BatchQuantity;
/// <summary>
/// Initial price and discount are nullable and are passed on as-is; nothing here substitutes zero
/// for a missing value.
/// </summary>
public decimal? InitalUnitPrice => this.Target.InitalUnitPrice;
public decimal? InitalDiscount => this.Target.InitalDiscount;
public DateTime ReceivedDate => this.Target.ReceivedDate;
public int StockItemId => this.Target.StockItemId;
public int LocationSectionId => this.Target.LocationSectionId;
/// <summary>
/// `Quantity` is the only writable member on this wrapper, and the setter stores the value on the
/// wrapped record. `BookedQuantity`, `AvailableQuantity` and the base-unit quantities are not
/// recalculated here, so after a set they report whatever the record itself returns.
/// </summary>
public decimal Quantity { get => this.Target.Quantity; set => this.Target.Quantity = value; }
public decimal BookedQuantity => this.Target.BookedQuantity;
public decimal AvailableQuantity => this.Target.AvailableQuantity;
public decimal BaseUOMQuantity => this.Target.BaseUOMQuantity;
public decimal BaseUOMBookedQuantity => this.Target.BaseUOMBookedQuantity;
public int StockId => this.Target.StockId;
public int BaseUOMId => this.Target.BaseUOMId;
public int ItemAccountId => this.Target.ItemAccountId;
public string ItemAccountName => this.Target.ItemAccountName;
public int StockItemBatchId => this.Target.StockItemBatchId;
public int StockItemDistributionParentId => this.Target.StockItemDistributionParentId;
public string ItemName => this.Target.ItemName;
public string ItemDescription => this.Target.ItemDescription;
public bool IsStockable => this.Target.IsStockable;
public bool IsIdentifierRequired => this.Target.IsIdentifierRequired;
public string UnitOfMeasure => this.Target.UnitOfMeasure;
public string CategoryName => this.Target.CategoryName;
public string RequisitionNumber => this.Target.RequisitionNumber;
public string DepartmentName => this.Target.DepartmentName;
public string UserFullName => this.Target.UserFullName;
public int? DepartmentId => this.Target.DepartmentId;
public int? UserId => this.Target.UserId;
public int StockRequisitionId => this.Target.StockRequisitionId;
public string LocationName => this.Target.LocationName;
public int StockRequisitionItemId => this.Target.StockRequisitionItemId;
/// <summary>
/// Parameterless construction leaves `Target` to whatever the base sets, so property reads depend
/// on a record being attached later.
/// </summary>
public SlQvStockItemDistribution()
        {
        }

        /// <summary>
        /// Passes the id straight to the `SlObject` base. Only the distribution, instance-info and
        /// supplier-code wrappers offer this constructor.
        /// </summary>
        public SlQvStockItemDistribution(int id) : base(id)
        {
        }

        public SlQvStockItemDistribution(QvStockItemDistribution QvStockItemDistribution) : base(QvStockItemDistribution)
        {
        }

        /// <summary>
        /// Unwrapping hands back the record the wrapper holds, and a null wrapper yields null
        /// instead of throwing.
        /// </summary>
        public static implicit operator QvStockItemDistribution(
            SlQvStockItemDistribution slQvStockItemDistribution)
        {
            return slQvStockItemDistribution != null ? slQvStockItemDistribution.Target : null;
        }

        /// <summary>
        /// Wrapping creates a new wrapper on every conversion, so converting the same record twice
        /// gives two separate wrapper instances. Null stays null rather than becoming an empty
        /// wrapper.
        /// </summary>
        public static implicit operator SlQvStockItemDistribution(
            QvStockItemDistribution QvStockItemDistribution)
        {
            return QvStockItemDistribution != null
                ? new SlQvStockItemDistribution(QvStockItemDistribution)
                : null;
        }
    }

    /// <summary>
    /// Read-only view of a requisition item line. It has no id constructor, so it is built only
    /// empty or around an existing record.
    /// </summary>
    public class SlQvStockRequisitionItem : SlObject<QvStockRequisitionItem>
    {
        public string RequisitionNumber => this.Target.RequisitionNumber;
public int StockRequisitionId => this.Target.StockRequisitionId;
/// <summary>
/// `EditRevisionNumber` is nullable, so a requisition line may carry no revision.
/// </summary>
public int? EditRevisionNumber => this.Target.EditRevisionNumber;
public DateTime RequestedDate => this.Target.RequestedDate;
public decimal Quantity => this.Target.Quantity;
public string UnitOfMeasure => this.Target.UnitOfMeasure;
/// <summary>
/// Parameterless construction relies on the base for `Target`; properties throw if no record is
/// attached when they are read.
/// </summary>
public SlQvStockRequisitionItem()
        {
        }

        public SlQvStockRequisitionItem(QvStockRequisitionItem qvStockRequisitionItem) : base(
            qvStockRequisitionItem)
        {
        }

        /// <summary>
        /// A null wrapper unwraps to null, so passing a missing value along does not throw here.
        /// </summary>
        public static implicit operator QvStockRequisitionItem(
            SlQvStockRequisitionItem slQvStockRequisitionItem)
        {
            return slQvStockRequisitionItem != null ? slQvStockRequisitionItem.Target : null;
        }

        /// <summary>
        /// Each non-null record gets a fresh wrapper.
        /// </summary>
        public static implicit operator SlQvStockRequisitionItem(
            QvStockRequisitionItem qvStockRequisitionItem)
        {
            return qvStockRequisitionItem != null
                ? new SlQvStockRequisitionItem(qvStockRequisitionItem)
                : null;
        }
    }

    /// <summary>
    /// Read-only view of one identified item instance within a requisition. It ties together
    /// identifier, batch, distribution and account ids with item and unit details.
    /// </summary>
    public class SlQvStockRequisitionItemInstanceInfo : SlObject<QvStockRequisitionItemInstanceInfo>
    {
        public int Id => this.Target.Id;
public int IdentifierId => this.Target.IdentifierId;
public int? MakerId => this.Target.MakerId;
public int ItemId => this.Target.ItemId;
public int ItemAccountId => this.Target.ItemAccountId;
public int StockItemBatchId => this.Target.StockItemBatchId;
public int StockRequisitionId => this.Target.StockRequisitionId;
public int StockItemDistributionId => this.Target.StockItemDistributionId;
public string ItemName => this.Target.ItemName;
public string ItemMaker => this.Target.ItemMaker;
public string BatchIdentifier => this.Target.BatchIdentifier;
public string ItemAccountName => this.Target.ItemAccountName;
public string Identifier => this.Target.Identifier;
public DateTime? ServiceDate => this.Target.ServiceDate;
public DateTime? ExpirationDate => this.Target.ExpirationDate;
public string Information => this.Target.Information;
public string CategoryName => this.Target.CategoryName;
public decimal Quantity => this.Target.Quantity;
public string UnitOfMeasure => this.Target.UnitOfMeasure;
public int UnitOfMeasureId => this.Target.UnitOfMeasureId;
public SlQvStockRequisitionItemInstanceInfo()
        {
        }

        /// <summary>
        /// Id-based construction is handed entirely to the base.
        /// </summary>
        public SlQvStockRequisitionItemInstanceInfo(int id): base(
            id)
        {
        }

        public SlQvStockRequisitionItemInstanceInfo(
            QvStockRequisitionItemInstanceInfo qvStockRequisitionItemInstanceInfo) : base(
            qvStockRequisitionItemInstanceInfo)
        {
        }

        /// <summary>
        /// The null check keeps unwrapping a missing wrapper from throwing.
        /// </summary>
        public static implicit operator QvStockRequisitionItemInstanceInfo(
            SlQvStockRequisitionItemInstanceInfo slQvStockRequisitionItemInstanceInfo)
        {
            return
                slQvStockRequisitionItemInstanceInfo != null
                    ? slQvStockRequisitionItemInstanceInfo.Target
                    : null;
        }

        /// <summary>
        /// Wrapping creates a new instance per call, and a null record gives a null wrapper.
        /// </summary>
        public static implicit operator SlQvStockRequisitionItemInstanceInfo(
            QvStockRequisitionItemInstanceInfo qvStockRequisitionItemInstanceInfo)
        {
            return
                qvStockRequisitionItemInstanceInfo != null
                    ? new SlQvStockRequisitionItemInstanceInfo(
                        qvStockRequisitionItemInstanceInfo)
                    : null;
        }
    }

    /// <summary>
    /// Read-only view of a stock room shipment and its latest package activity. Package id,
    /// activity id and dates are nullable, so a shipment may have no package or no recorded
    /// activity yet.
    /// </summary>
    public class SlQvStockRoomShipment : SlObject<QvStockRoomShipment>
    {
        public int ShipmentId => this.Target.ShipmentId;
public string ShipmentTrackingNumber => this.Target.ShipmentTrackingNumber;
public DateTime? ShipmentDate => this.Target.ShipmentDate;
/// <summary>
/// The provider is exposed with the business-layer enum type unchanged, unlike the supplier-code
/// statuses, so callers of this property still depend on that business-layer type.
/// </summary>
public Enterprise.BusinessLayer.Objects.Shipment.ShipmentDeliveryProvider ShipmentProvider => this.Target.ShipmentProvider;
public int? ShipmentPackageId => this.Target.ShipmentPackageId;
/// <summary>
/// Weight and its unit come through as separate strings; nothing here parses or converts them.
/// </summary>
public string ShipmentPackageWeight => this.Target.ShipmentPackageWeight;
public string ShipmentPackageWeightUOM => this.Target.ShipmentPackageWeightUOM;
public int? ShipmentPackageActivityId => this.Target.ShipmentPackageActivityId;
public DateTime? LastShipmentPackageActivityDate => this.Target.LastShipmentPackageActivityDate;
public SlQvStockRoomShipment()
        {
        }

        public SlQvStockRoomShipment(QvStockRoomShipment qvStockRoomShipment) : base(
            qvStockRoomShipment)
        {
        }

        public static implicit operator QvStockRoomShipment(
            SlQvStockRoomShipment slqvStockRoomShipment)
        {
            // A null wrapper unwraps to null.
            return slqvStockRoomShipment != null ? slqvStockRoomShipment.Target : null;
        }

        public static implicit operator SlQvStockRoomShipment(
            QvStockRoomShipment qvStockRoomShipment)
        {
            // Wrapping builds a new instance for each non-null record.
            return qvStockRoomShipment != null
                ? new SlQvStockRoomShipment(qvStockRoomShipment)
                : null;
        }
    }

    /// <summary>
    /// Read-only view of a supplier code row, combining supplier contact, currency, term and
    /// company details with its approval trail. The approval fields include who edited, authorized
    /// or rejected it and when.
    /// </summary>
    public class SlQvSupplierCode : SlObject<QvSupplierCode>
    {
        public int Id => this.Target.Id;

        public int SupplierId => this.Target.SupplierId;

        public int? CompanyId => this.Target.CompanyId;

        public string Name => this.Target.Name;

        public string Code => this.Target.Code;

        public string Address => this.Target.Address;

        public string Phone => this.Target.Phone;

        public string Email => this.Target.Email;

        public string Fax => this.Target.Fax;

        public string ContactName => this.Target.ContactName;

        public string ContactEmail => this.Target.ContactEmail;

        /// <summary>
        /// `CurrencyCode` is a nullable int and sits beside `CurrencyThreeLetterCode`. Both are
        /// passed through without any lookup.
        /// </summary>
        public int? CurrencyCode => this.Target.CurrencyCode;

        public string ContactPhone => this.Target.ContactPhone;

        public string Comment => this.Target.Comment;

        public bool IsActive => this.Target.IsActive;

        public bool IsDeleted => this.Target.IsDeleted;

        public int? TermId => this.Target.TermId;

        public int? CurrencyId => this.Target.CurrencyId;

        /// <summary>
        /// The cast maps by numeric value, not by member name, so the record's value and
        /// `SlSupplier.FederalSunshineClasification` must keep matching underlying values. A value
        /// with no matching member is not reported by this property.
        /// </summary>
        public Enterprise.ServiceLayer.Objects.SlSupplier.FederalSunshineClasification
            FederalSunshineReportingClasification =>
            (Objects.SlSupplier.FederalSunshineClasification)this.Target.FederalSunshineReportingClasification;

        public string TermName => this.Target.TermName;

        /// <summary>
        /// `ApprovalStatus` uses the same value-based cast into `SlSupplier.StatusOfApproval`, so
        /// both enums must stay numerically aligned.
        /// </summary>
        public Enterprise.ServiceLayer.Objects.SlSupplier.StatusOfApproval ApprovalStatus =>
            (Objects.SlSupplier.StatusOfApproval)this.Target.ApprovalStatus;

        /// <summary>
        /// Approval step, editor, authorizer and rejector ids are all nullable and are exposed as
        /// stored; nothing here checks that they agree with `ApprovalStatus`.
        /// </summary>
        public int? CurrentApprovalRuleStepId => this.Target.CurrentApprovalRuleStepId;

        public int? EditedBy => this.Target.EditedBy;

        public int? AuthorizedBy => this.Target.AuthorizedBy;

        public int? RejectedBy => this.Target.RejectedBy;

        public string RejectedComment => this.Target.RejectedComment;

        public DateTime? AuthorizedDate => this.Target.AuthorizedDate;

        public DateTime? RejectedDate => this.Target.RejectedDate;

        public int? GeneralLedgerId => this.Target.GeneralLedgerId;

        public string CurrencyName => this.Target.CurrencyName;

        public string CurrencyThreeLetterCode => this.Target.CurrencyThreeLetterCode;

        public string AuthorizedByName => this.Target.AuthorizedByName;

        public string RejectedByName => this.Target.RejectedByName;

        public string AuthorizedByEmail => this.Target.AuthorizedByEmail;

        public string RejectedByEmail => this.Target.RejectedByEmail;

        public string RequestedByEmail => this.Target.RequestedByEmail;

        public string CompanyName => this.Target.CompanyName;

        public string CompanyCode => this.Target.CompanyCode;
        public SlQvSupplierCode()
        {
        }

        /// <summary>
        /// Passes the id to the `SlObject` base unchanged.
        /// </summary>
        public SlQvSupplierCode(int id) : base(id)
        {
        }

        /// <summary>
        /// Wraps an existing supplier code record.
        /// </summary>
        public SlQvSupplierCode(QvSupplierCode dvObject) : base(dvObject)
        {
        }

        /// <summary>
        /// Same null rule as the other wrappers, written in expression form: a null wrapper gives a
        /// null record.
        /// </summary>
        public static implicit operator QvSupplierCode(SlQvSupplierCode slSupplier) =>
            slSupplier != null ? slSupplier.Target : null;

        /// <summary>
        /// A non-null record is wrapped in a new `SlQvSupplierCode` on every conversion.
        /// </summary>
        public static implicit operator SlQvSupplierCode(QvSupplierCode supplier) =>
            supplier != null ? new SlQvSupplierCode(supplier) : null;
    }

    /// <summary>
    /// View of fleet fuel cost transactions, joining item, owner and usage departments and users,
    /// location and instance data to each fuel purchase. It is read-only apart from `LocationName`.
    /// </summary>
    public class SlQvFleetFuelCosts : SlObject<QvFleetFuelCosts>
    {
        public string ItemName => this.Target.ItemName;

        public string MakerName => this.Target.MakerName;

        public string OwnerDepartmentName => this.Target.OwnerDepartmentName;

        public string UsageDepartmentName => this.Target.UsageDepartmentName;

        /// <summary>
        /// `LocationName` is the only settable member here, and both accessors go straight to the
        /// wrapped record. `LocationSectionName` and `Location` stay read-only.
        /// </summary>
        public string LocationName
        {
            get => this.Target.LocationName;
            set => this.Target.LocationName = value;
        }

        public string LocationSectionName => this.Target.LocationSectionName;

        public string OwnerUserFullName => this.Target.OwnerUserFullName;

        public string UsageUserFullName => this.Target.UsageUserFullName;

        public int? InstanceId => this.Target.InstanceId;

        public string Identifier => this.Target.Identifier;

        public string LicenseNumber => this.Target.LicenseNumber;

        /// <summary>
        /// `AllOperators` is a single string supplied by the record; nothing here splits it.
        /// </summary>
        public string AllOperators => this.Target.AllOperators;

        public DateTime TransactionDate => this.Target.TransactionDate;

        public string TransactionId => this.Target.TransactionId;

        public decimal Quantity => this.Target.Quantity;

        public decimal Price => this.Target.Price;

        /// <summary>
        /// `Cost` is read from the record and is not computed here from `Quantity` and `Price`, so
        /// the three can differ if the record's values do.
        /// </summary>
        public decimal Cost => this.Target.Cost;

        /// <summary>
        /// `Location` is a separate property from `LocationName`, and setting `LocationName` does
        /// not change it.
        /// </summary>
        public string Location => this.Target.Location;

        /// <summary>
        /// `InputType` is exposed as a plain int with no enum conversion.
        /// </summary>
        public int InputType => this.Target.InputType;

        public string ImportNumber => this.Target.ImportNumber;

        public int AssetItemId => this.Target.AssetItemId;

        public int FleetItemId => this.Target.FleetItemId;

        public bool IsActive => this.Target.IsActive;

        public bool IsDeleted => this.Target.IsDeleted;

        /// <summary>
        /// Parameterless construction relies on the base; reading any property needs a record
        /// attached.
        /// </summary>
        public SlQvFleetFuelCosts()
        {
        }

        public SlQvFleetFuelCosts(QvFleetFuelCosts qvFleetFuelCosts) : base(
            qvFleetFuelCosts)
        {
        }

        public static implicit operator QvFleetFuelCosts(
            SlQvFleetFuelCosts slqvFleetFuelCosts)
        {
            // Unwrapping returns the held record, or null for a null wrapper.
            return slqvFleetFuelCosts != null ? slqvFleetFuelCosts.Target : null;
        }

        public static implicit operator SlQvFleetFuelCosts(
            QvFleetFuelCosts qvFleetFuelCosts)
        {
            // Wrapping creates a fresh wrapper for each non-null record and keeps null as null.
            return qvFleetFuelCosts != null
                ? new SlQvFleetFuelCosts(qvFleetFuelCosts)
                : null;
        }
    }
}
