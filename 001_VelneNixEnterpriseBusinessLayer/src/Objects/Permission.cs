/*
 * Holds one permission as an object type, an operation and an access type, with active and deleted
 * flags. Loading and saving are inherited from the base class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One permission: an operation on an object type, over a reach (access type). Users and
    /// groups are given permissions through UserPermission and GroupPermission. The enum numbers
    /// are stored, and the service layer casts its own enums to these by number.
    /// </summary>
    [Table("Permission")]
    public class Permission : ShAuditBase, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Types below 100 are administration objects; instance and document types are grouped
        /// by hundreds from 100.
        /// </summary>
        public enum PermissionObjectType
        {
            /// <summary>
            /// Administration types are numbered below 100. No members have 15, 25 or 26.
            /// </summary>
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

            /// <summary>
            /// Instance and document types are grouped by hundred: 100s for purchasing, 200 to 206
            /// for stock, asset and fleet, and 300 for works orders.
            /// </summary>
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

            /// <summary>
            /// These come in pairs. The material tag takes the lower number and the capital tag the
            /// one above, for example 400 and 401, or 550 and 551.
            /// </summary>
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

            /// <summary>
            /// Here the value counts, not the place in the list: 610 falls between ItemWithCategory
            /// (600) and the approver values from 620 listed below.
            /// </summary>
            SpecialPermissionLocation = 610,

            /// <summary>
            /// The 700s cover applications and the modules within them.
            /// </summary>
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

            /// <summary>
            /// Custom fleet reports are numbered from 1050, apart from the import values from 1000.
            /// </summary>
            FleetCustomReportNonDAS = 1050,
            FleetCustomReportEIA886 = 1051,
            FleetCustomReportEPAct = 1052,


            #region Specific approvers

            /// <summary>
            /// Permissions that name a user as a specific approver of an approval rule step, for
            /// standard and capital rules of each document kind.
            /// </summary>
            SpecificApprover = 620,
            CapitalApprover = 621,
            StockRequisitionSpecificApproverType = 630,
            StockRequisitionSpecificCAPEXApproverType = 631,
            SpecialFinanceApprove = 640,
            CapitalExpenditureApprove = 641,

            #endregion

            /// <summary>
            /// These two take the highest values, well apart from every group above.
            /// </summary>
            NonPOInvoiceInstance = 9998,
            InvoiceDocumentInstance = 9999
        }

        /// <summary>
        /// Like the other two enums here, this one starts at 1. An unset field of any of these
        /// types holds 0, which matches no member.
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

        public enum PermissionAccessType
        {
            Any = 1,
            Own = 2,
            All = 3,
            SpecificSubset = 4
        }

        [Key]
        [Column("Id")]
        private int id;

        [Column("ObjectType")]
        private PermissionObjectType objectType;

        [Column("Operation")]
        private PermissionOperation operation;

        [Column("AccessType")]
        private PermissionAccessType accessType;

        /// <summary>
        /// A new permission starts active and not deleted.
        /// </summary>
        [Column("IsActive")]
        private bool isActive = true;

        [Column("IsDeleted")]
        private bool isDeleted;

        public Permission()
        {
        }

        public Permission(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Has no setter; the id comes from the constructor.
        /// </summary>
        public int Id { get { return id; } }
        public PermissionObjectType ObjectType { get { return objectType; } set { objectType = value; } }
        public PermissionOperation Operation { get { return operation; } set { operation = value; } }
        public PermissionAccessType AccessType { get { return accessType; } set { accessType = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; } }
    }
}
