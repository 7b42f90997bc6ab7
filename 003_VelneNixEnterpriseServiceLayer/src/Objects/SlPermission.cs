/*
 * Wraps a business-layer Permission entity, held as Target, and exposes its operation, object type
 * and access type as service-layer enums. Operation and AccessType are converted by plain numeric
 * casts in both directions. ObjectType is read through EnumMap.ByName and written by a numeric
 * cast. The two implicit operators let a Permission and an SlPermission stand in for each other,
 * and null turns into null in both directions.
 */
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// The base class supplies the id-based constructor and the wrapped Target; this class adds the
    /// enums and the typed accessors over Target.
    /// </summary>
    public class SlPermission : SlAuditBase<Permission>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlPermission()
        {
        }

        public SlPermission(int id)
            : base(id)
        {
        }

       /// <summary>
       /// Wraps an entity that already exists; the implicit conversion from Permission goes through
       /// this constructor.
       /// </summary>
       protected internal SlPermission(Permission permission) :
            base(permission)
        {

        }

        #endregion

        /// <summary>
        /// Values are set explicitly and leave gaps; for example, no member has 15, 25 or 26. The
        /// ObjectType setter stores the number cast into Permission.PermissionObjectType, so
        /// renumbering a member here changes what gets written to Target.
        /// </summary>
        public enum PermissionObjectType
        {
            User = 1,
            Role = 2,
            Department = 3,
            Supplier = 4,
            Item = 5,
            PR = 6,
            PO = 7,
            DeliveryLocation = 8,
            Currency = 9,
            ChargeToAccount = 10,
            Company = 11,
            Tax = 12,
            GLCode = 13,
            Category = 14,
            RequisitionReason = 16,
            AM = 17,
            Term = 18,
            AssetAssignmentReason = 19,
            FM = 20,
            FleetAssignmentReason = 21,
            UserTitle = 22,
            UnitOfMeasure = 23,
            ItemMaker = 24,
            AdvanceReport = 27,
            ItemAccount = 28,
            ItemBundle = 29,
            UnitOfMeasureType = 30,

            #region Instance and Document

            PurchaseRequisitionInstance = 100,
            PurchaseOrderInstance = 101,
            InvoiceInstance = 102,
            PurchaseGoodsReceived = 103,

            StockRequisitionInstance = 200,
            StockGoodsReceived = 201,
            StockInstance = 202,

            AssetItemInstance = 203,
            AssetAssignmentInstance = 204,

            FleetItemInstance = 205,
            FleetAssignmentInstance = 206,

            WorksOrderInstance = 300,
            #endregion

            #region Property Payable

            PurchaseItemWithMaterialTag = 400,
            PurchaseItemWithCapitalTag = 401,

            StockItemWithMaterialTag = 500,
            StockItemWithCapitalTag = 501,

            AssetItemWithMaterialTag = 550,
            AssetItemWithCapitalTag = 551,

            FleetItemWithMaterialTag = 560,
            FleetItemWithCapitalTag = 561,

            StateItemWithMaterialTag = 570,
            StateItemWithCapitalTag = 571,

            ItemWithCategory = 600,

            #endregion

            SpecialPermissionLocation = 610,

            VelneNixApplication = 700,
            StockRoomApplication = 701,
            AssetManagerApplication = 702,
            StockRoomStockAndOrderingModule = 703,
            StockRoomWarehousingModule = 704,
            FleetManagerApplication = 705,

            FleetItemFinancialDetails = 800,

            //Integration
            ImportFleetManagerVehicle = 1000,
            ImportFleetManagerFuelCost = 1001,
            ImportAssetManagerAsset = 1020,

            FleetCustomReportNonDAS = 1050,
            FleetCustomReportEIA886 = 1051,
            FleetCustomReportEPAct = 1052,

            NonPOInvoiceInstance = 9998,
            InvoiceDocumentInstance = 9999
        }

        /// <summary>
        /// Converted by numeric cast in both directions, so the numbers here are exactly what
        /// Target stores as its Permission.PermissionOperation.
        /// </summary>
        public enum PermissionOperation
        {
            Add = 1,
            Edit = 2,
            View = 3,
            Delete = 4,
            Approve = 5,
            Cancel = 6,
            UseFreeText = 7,
            Complete = 8,
            Manage = 9
        }

        /// <summary>
        /// Uses the same numeric-cast mapping as PermissionOperation, against
        /// Permission.PermissionAccessType.
        /// </summary>
        public enum PermissionAccessType
        {
            Any = 1,
            Own = 2,
            All = 3,
            SpecificSubset = 4
        }

        /// <summary>
        /// Has no setter here; the key always comes from the wrapped entity.
        /// </summary>
        public int Id => Target.Id;

        [Required]
        public PermissionOperation Operation
        {
            get { return (PermissionOperation)Target.Operation; }
            set { Target.Operation = (Permission.PermissionOperation)value; }
        }

        [Required]
        public PermissionObjectType ObjectType
        {
            // Reading and writing use different mappings: the getter goes through EnumMap.ByName
            // while the setter casts the number. A value set here is therefore read back through
            // that lookup, not through a matching cast.
            get { return EnumMap.ByName<PermissionObjectType>(Target.ObjectType); }
            set { Target.ObjectType = (Permission.PermissionObjectType)value; }
        }

        [Required]
        public PermissionAccessType AccessType
        {
            get { return (PermissionAccessType)Target.AccessType; }
            set { Target.AccessType = (Permission.PermissionAccessType)value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        #region Conversion Operators

        public static implicit operator Permission(SlPermission permission)
        {
            // A null wrapper converts to a null entity because of the ?. operator.
            return permission?.Target;
        }

        public static implicit operator SlPermission(Permission permission)
        {
            // Each conversion makes a new wrapper, so converting the same Permission twice gives
            // two distinct SlPermission objects.
            return permission != null ? new SlPermission(permission) : null;
        }

        #endregion
    }
}
