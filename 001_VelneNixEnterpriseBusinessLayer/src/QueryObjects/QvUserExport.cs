/*
 * Maps one row of qvUserExport onto a user record and flattens that user's permission rows into
 * boolean flags and semicolon-separated text. Scalar values are bound through Column and
 * VirtualColumn attributes on private fields. Five per-user collections (permissions, and the
 * departments, companies, categories and locations linked to them) are built lazily, and only once
 * Id is nonzero. Every permission flag goes through GetUserPermissionByPermission, which searches
 * the permission collection by operation, object type and, optionally, access type. The subset
 * text properties join that lookup to the department or company rows on UserPermissionId, and
 * LoadLinkedData calls Load on each collection that exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Permission;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {
    /// <summary>
    /// Id has no setter, and every field tagged VirtualColumn exposes only a getter, so those
    /// values can come only from the mapped row. Fields tagged Column, apart from Id, also have
    /// public setters.
    /// </summary>
    [Table("qvUserExport")]
    public class QvUserExport : VolatileEntity {

        #region Properties
        /// <summary>
        /// Id stays 0 until a row is mapped. Each linked-collection getter below builds its
        /// per-user query only when Id is nonzero. An unmapped instance therefore has null
        /// collections and every permission flag false, unless a collection is assigned through its
        /// setter.
        /// </summary>
        [Column("User_ID")]
        private int id = 0;
        public int Id {
            get { return this.id; }
        }

        [Column("User_EmailId")]
        private string email;
        public string Email {
            get { return this.email; }
            set {
                this.email = value;
            }
        }

        [Column("User_FirstName")]
        private string firstName;
        public string FirstName {
            get { return this.firstName; }
            set {
                this.firstName = value;
            }
        }

        [Column("User_MiddleName")]
        private string middleName;
        public string MiddleName {
            get { return this.middleName; }
            set {
                this.middleName = value;
            }
        }

        [Column("User_LastName")]
        private string lastName;
        public string LastName {
            get { return this.lastName; }
            set {
                this.lastName = value;
            }
        }

        /// <summary>
        /// This field starts as String.Empty rather than null, unlike the other text fields here.
        /// OffPhone reads empty on an instance that was never mapped.
        /// </summary>
        [Column("User_Off_Phone")]
        private string offPhone = String.Empty;
        public string OffPhone {
            get { return this.offPhone; }
            set {
                this.offPhone = value;
            }
        }

        [Column("User_Comment")]
        private string comment;
        public string Comment {
            get { return this.comment; }
            set {
                this.comment = value;
            }
        }

        [Column("Location")]
        private string location;
        public string Location {
            // A null, empty or whitespace-only value reads back as String.Empty. Otherwise every
            // U+0007 control character is removed from the returned text, while the stored field
            // keeps it. For example, "Dock A" followed by U+0007 reads as "Dock A".
            get { return String.IsNullOrWhiteSpace(this.location) ? String.Empty : this.location.Replace("\u0007", "");  }
            set {
                this.location = value;
            }
        }

        /// <summary>
        /// This defaults to true, so an instance built without a row counts as active. IsDeleted
        /// and IsLocked start false.
        /// </summary>
        [Column("IsActive")]
        private bool isActive = true;
        public bool IsActive {
            get { return this.isActive; }
            set {
                this.isActive = value;
            }
        }

        [Column("IsDelete")]
        private bool isDeleted = false;
        public bool IsDeleted {
            get { return this.isDeleted; }
            set {
                this.isDeleted = value;
            }
        }

        [Column("FirstLoginDate")]
        private DateTime? firstLoginDate;
        public DateTime? FirstLoginDate {
            get { return this.firstLoginDate; }
            set {
                this.firstLoginDate = value;
            }
        }

        [Column("LastLoginDate")]
        private DateTime? lastLoginDate;
        public DateTime? LastLoginDate {
            get { return this.lastLoginDate; }
            set {
                this.lastLoginDate = value;
            }
        }

        public string FullName {
            get {
                // When MiddleName is null or empty it is left out entirely. So First "Ana", Middle
                // null, Last "Ruiz" gives "Ana Ruiz", while Middle "M" gives "Ana M Ruiz".
                // String.Format writes a null argument as empty text, so a null LastName leaves a
                // trailing space: "Ana ".
                return String.Format("{0} {1}", (String.IsNullOrEmpty(this.MiddleName) ? this.FirstName : String.Format("{0} {1}", this.FirstName, this.MiddleName)), this.LastName); 
            }
        }

        [Column("IsLocked")]
        private bool isLocked = false;
        public bool IsLocked {
            get { return this.isLocked; }
            set {
                this.isLocked = value;
            }
        }

        [Column("PasswordDate")]
        private DateTime? passwordDate;
        public DateTime? PasswordDate {
            get { return this.passwordDate; }
            set {
                this.passwordDate = value;
            }
        }

        /// <summary>
        /// The out-of-office flag and its From and To dates are stored independently. Nothing here
        /// checks that the dates are set when the flag is true, or that From precedes To.
        /// </summary>
        [Column("OutOfTheOffice")]
        private bool outOfTheOffice;
        public bool OutOfTheOffice {
            get { return this.outOfTheOffice; }
            set {
                this.outOfTheOffice = value;
            }
        }

        [Column("OutOfTheOfficeFrom")]
        private DateTime? outOfTheOfficeFrom;        
        public DateTime? OutOfTheOfficeFrom {
            get {
                return outOfTheOfficeFrom;
            }
            set {
                this.outOfTheOfficeFrom = value;
            }
        }

        [Column("OutOfTheOfficeTo")]
        private DateTime? outOfTheOfficeTo;
        public DateTime? OutOfTheOfficeTo {
            get {
                return outOfTheOfficeTo;
            }
            set {
                this.outOfTheOfficeTo = value;
            }
        }

        /// <summary>
        /// From here on, the VirtualColumn fields (department, company, group, supervisor, title,
        /// limits, proxy, audit names and the ExpAtt values) are read-only. Callers can read them
        /// but never change them on this object.
        /// </summary>
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        public string DepartmentName {
            get { return this.departmentName; }
        }

        [VirtualColumn("DepartmentCode")]
        private string departmentCode;
        public string DepartmentCode {
            get { return this.departmentCode; }
        }

        [VirtualColumn("CompanyCode")]
        private string companyCode;
        public string CompanyCode {
            get { return this.companyCode; }
        }

        [VirtualColumn("GroupName")]
        private string groupName;
        public string GroupName {
            get { return this.groupName; }
        }

        [VirtualColumn("SupervisorFullName")]
        private string supervisorFullName;
        public string SupervisorFullName {
            get { return this.supervisorFullName; }
        }

        [VirtualColumn("TitleName")]
        private string titleName;
        public string TitleName {
            get { return this.titleName; }
        }

        /// <summary>
        /// TransactionLimit and PeriodicLimit are non-nullable decimals and read 0 when unmapped.
        /// LowerLimit below is nullable and stays null instead.
        /// </summary>
        [VirtualColumn("TransactionLimit")]
        private decimal transactionLimit;
        public decimal TransactionLimit {
            get { return this.transactionLimit; }
        }

        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;
        public decimal? LowerLimit {
            get { return this.lowerLimit; }
        }

        [Column("TimeZoneID")]
        private string timeZoneId;
        public string TimeZoneId {
            get { return this.timeZoneId; }
            set {
                this.timeZoneId = value;
            }
        }

        [Column("Language")]
        private int? language;
        public int? Language {
            get { return this.language; }
            set {
                this.language = value;
            }
        }

        [VirtualColumn("ProxyFullName")]
        private string proxyFullName;
        public string ProxyFullName {
            get { return this.proxyFullName; }
        }

        [VirtualColumn("ProxyEmailId")]
        private string proxyEmail;
        public string ProxyEmail {
            get { return this.proxyEmail; }
        }

        [VirtualColumn("PeriodicLimit")]
        private decimal periodicLimit;
        public decimal PeriodicLimit {
            get { return this.periodicLimit; }
        }

        /// <summary>
        /// The ArchiveReasonId column is bound directly to the User.ArchiveReason type. The setter
        /// stores any value given without checking it.
        /// </summary>
        [Column("ArchiveReasonId")]
        private Enterprise.BusinessLayer.Objects.User.ArchiveReason reasonForArchiving;
        public Enterprise.BusinessLayer.Objects.User.ArchiveReason ReasonForArchiving {
            get { return this.reasonForArchiving; }
            set {
                this.reasonForArchiving = value;
            }
        }

        /// <summary>
        /// CreatedOn is a non-nullable DateTime, so it reads DateTime.MinValue when unmapped.
        /// ModifiedOn is nullable and stays null instead.
        /// </summary>
        [VirtualColumn("CreatedOn")]
        private DateTime createdOn;
        public DateTime CreatedOn {
            get { return this.createdOn; }
        }

        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        public DateTime? ModifiedOn {
            get { return this.modifiedOn; }
        }

        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        public string ModifiedByName {
            get { return this.modifiedByName; }
        }

        [VirtualColumn("CreatedByName")]
        private string createdByName;
        public string CreatedByName {
            get { return this.createdByName; }
        }

        /// <summary>
        /// Ten ExpAtt virtual columns follow, each with a getter only. They are exposed as plain
        /// strings with no conversion.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        private string expAttribute1;
        public string ExpAttribute1 {
            get { return this.expAttribute1; }
        }

        [VirtualColumn("ExpAtt2")]
        private string expAttribute2;
        public string ExpAttribute2 {
            get { return this.expAttribute2; }
        }

        [VirtualColumn("ExpAtt3")]
        private string expAttribute3;
        public string ExpAttribute3 {
            get { return this.expAttribute3; }
        }

        [VirtualColumn("ExpAtt4")]
        private string expAttribute4;
        public string ExpAttribute4 {
            get { return this.expAttribute4; }
        }

        [VirtualColumn("ExpAtt5")]
        private string expAttribute5;
        public string ExpAttribute5 {
            get { return this.expAttribute5; }
        }

        [VirtualColumn("ExpAtt6")]
        private string expAttribute6;
        public string ExpAttribute6 {
            get { return this.expAttribute6; }
        }

        [VirtualColumn("ExpAtt7")]
        private string expAttribute7;
        public string ExpAttribute7 {
            get { return this.expAttribute7; }
        }

        [VirtualColumn("ExpAtt8")]
        private string expAttribute8;
        public string ExpAttribute8 {
            get { return this.expAttribute8; }
        }

        [VirtualColumn("ExpAtt9")]
        private string expAttribute9;
        public string ExpAttribute9 {
            get { return this.expAttribute9; }
        }

        [VirtualColumn("ExpAtt10")]
        private string expAttribute10;
        public string ExpAttribute10 {
            get { return this.expAttribute10; }
        }

        public bool HasAddPermissionForItem {
            // Each For-object flag from here calls HasAddPermission, HasViewPermission or
            // HasEditPermission with the default Any access type. A grant with Own, All or
            // SpecificSubset access therefore all count. For example, a single Add/Item row with
            // Own access makes HasAddPermissionForItem true.
            get { return this.HasAddPermission(PermissionObjectType.Item); }
        }

        public bool HasViewPermissionForItem {
            get { return this.HasViewPermission(PermissionObjectType.Item); }
        }

        public bool HasEditPermissionForItem {
            get { return this.HasEditPermission(PermissionObjectType.Item); }
        }

        public bool HasAddPermissionForDepartment {
            get { return this.HasAddPermission(PermissionObjectType.Department); }
        }

        public bool HasViewPermissionForDepartment {
            get { return this.HasViewPermission(PermissionObjectType.Department); }
        }

        public bool HasEditPermissionForDepartment {
            get { return this.HasEditPermission(PermissionObjectType.Department); }
        }

        public bool HasAddPermissionForDelivery {
            get { return this.HasAddPermission(PermissionObjectType.DeliveryLocation); }
        }

        public bool HasViewPermissionForDelivery {
            get { return this.HasViewPermission(PermissionObjectType.DeliveryLocation); }
        }

        public bool HasEditPermissionForDelivery {
            get { return this.HasEditPermission(PermissionObjectType.DeliveryLocation); }
        }

        public bool HasAddPermissionForSupplier {
            get { return this.HasAddPermission(PermissionObjectType.Supplier); }
        }

        public bool HasViewPermissionForSupplier {
            get { return this.HasViewPermission(PermissionObjectType.Supplier); }
        }

        public bool HasApprovePermissionForSupplier {
            // Supplier is the only object type in this group with an Approve flag. It checks the
            // Approve operation with Any access.
            get { return this.HasApprovePermission(PermissionObjectType.Supplier); }
        }

        public bool HasEditPermissionForSupplier {
            get { return this.HasEditPermission(PermissionObjectType.Supplier); }
        }

        public bool HasAddPermissionForChargeTo {
            get { return this.HasAddPermission(PermissionObjectType.ChargeToAccount); }
        }

        public bool HasViewPermissionForChargeTo {
            get { return this.HasViewPermission(PermissionObjectType.ChargeToAccount); }
        }

        public bool HasEditPermissionForChargeTo {
            get { return this.HasEditPermission(PermissionObjectType.ChargeToAccount); }
        }

        public bool HasAddPermissionForPR {
            get { return this.HasAddPermission(PermissionObjectType.PR); }
        }

        public bool HasEditPermissionForPR {
            get { return this.HasEditPermission(PermissionObjectType.PR); }
        }

        public bool HasViewPermissionForPR {
            get { return this.HasViewPermission(PermissionObjectType.PR); }
        }

        public bool HasAddPermissionForPO {
            get { return this.HasAddPermission(PermissionObjectType.PO); }
        }

        public bool HasEditPermissionForPO {
            get { return this.HasEditPermission(PermissionObjectType.PO); }
        }

        public bool HasViewPermissionForPO {
            get { return this.HasViewPermission(PermissionObjectType.PO); }
        }

        public bool HasAddPermissionForRole {
            get { return this.HasAddPermission(PermissionObjectType.Role); }
        }

        public bool HasViewPermissionForRole {
            get { return this.HasViewPermission(PermissionObjectType.Role); }
        }

        public bool HasEditPermissionForRole {
            get { return this.HasEditPermission(PermissionObjectType.Role); }
        }

        public bool HasAddPermissionForCurrency {
            get { return this.HasAddPermission(PermissionObjectType.Currency); }
        }

        public bool HasViewPermissionForCurrency {
            get { return this.HasViewPermission(PermissionObjectType.Currency); }
        }

        public bool HasEditPermissionForCurrency {
            get { return this.HasEditPermission(PermissionObjectType.Currency); }
        }

        public bool HasAddPermissionForCompany {
            get { return this.HasAddPermission(PermissionObjectType.Company); }
        }

        public bool HasViewPermissionForCompany {
            get { return this.HasViewPermission(PermissionObjectType.Company); }
        }

        public bool HasEditPermissionForCompany {
            get { return this.HasEditPermission(PermissionObjectType.Company); }
        }

        public bool HasAddPermissionForUser {
            get { return this.HasAddPermission(PermissionObjectType.User); }
        }

        public bool HasViewPermissionForUser {
            get { return this.HasViewPermission(PermissionObjectType.User); }
        }

        public bool HasEditPermissionForUser {
            get { return this.HasEditPermission(PermissionObjectType.User); }
        }

        public bool HasAddPermissionForGLCode {
            get { return this.HasAddPermission(PermissionObjectType.GLCode); }
        }

        public bool HasViewPermissionForGLCode {
            get { return this.HasViewPermission(PermissionObjectType.GLCode); }
        }

        public bool HasEditPermissionForGLCode {
            get { return this.HasEditPermission(PermissionObjectType.GLCode); }
        }

        public bool HasAddPermissionForTax {
            get { return this.HasAddPermission(PermissionObjectType.Tax); }
        }

        public bool HasViewPermissionForTax {
            get { return this.HasViewPermission(PermissionObjectType.Tax); }
        }

        public bool HasEditPermissionForTax {
            get { return this.HasEditPermission(PermissionObjectType.Tax); }
        }

        public bool HasAddPermissionForTerm {
            get { return this.HasAddPermission(PermissionObjectType.Term); }
        }

        public bool HasViewPermissionForTerm {
            get { return this.HasViewPermission(PermissionObjectType.Term); }
        }

        public bool HasEditPermissionForTerm {
            get { return this.HasEditPermission(PermissionObjectType.Term); }
        }

        public bool HasAddPermissionForCategory {
            get { return this.HasAddPermission(PermissionObjectType.Category); }
        }

        public bool HasViewPermissionForCategory {
            get { return this.HasViewPermission(PermissionObjectType.Category); }
        }

        public bool HasEditPermissionForCategory {
            get { return this.HasEditPermission(PermissionObjectType.Category); }
        }

        public bool HasAddPermissionForRequisitionReason {
            get { return this.HasAddPermission(PermissionObjectType.RequisitionReason); }
        }

        public bool HasViewPermissionForRequisitionReason {
            get { return this.HasViewPermission(PermissionObjectType.RequisitionReason); }
        }

        public bool HasEditPermissionForRequisitionReason {
            get { return this.HasEditPermission(PermissionObjectType.RequisitionReason); }
        }

        public bool HasAddPermissionForAM {
            // These three test one specific operation on AM. HasAssetManagerPermissions below
            // accepts any operation at all on AM.
            get { return this.HasAddPermission(PermissionObjectType.AM); }
        }

        public bool HasViewPermissionForAM {
            get { return this.HasViewPermission(PermissionObjectType.AM); }
        }

        public bool HasEditPermissionForAM {
            get { return this.HasEditPermission(PermissionObjectType.AM); }
        }

        public bool HasAddPermissionForAssetAssignmentReason {
            get { return this.HasAddPermission(PermissionObjectType.AssetAssignmentReason); }
        }

        public bool HasViewPermissionForAssetAssignmentReason {
            get { return this.HasViewPermission(PermissionObjectType.AssetAssignmentReason); }
        }

        public bool HasEditPermissionForAssetAssignmentReason {
            get { return this.HasEditPermission(PermissionObjectType.AssetAssignmentReason); }
        }

        public bool HasAddPermissionForFM {
            get { return this.HasAddPermission(PermissionObjectType.FM); }
        }

        public bool HasViewPermissionForFM {
            get { return this.HasViewPermission(PermissionObjectType.FM); }
        }

        public bool HasEditPermissionForFM {
            get { return this.HasEditPermission(PermissionObjectType.FM); }
        }

        public bool HasAddPermissionForFleetAssignmentReason {
            get { return this.HasAddPermission(PermissionObjectType.FleetAssignmentReason); }
        }

        public bool HasViewPermissionForFleetAssignmentReason {
            get { return this.HasViewPermission(PermissionObjectType.FleetAssignmentReason); }
        }

        public bool HasEditPermissionForFleetAssignmentReason {
            get { return this.HasEditPermission(PermissionObjectType.FleetAssignmentReason); }
        }

        public bool HasAddPermissionForUserTitle {
            get { return this.HasAddPermission(PermissionObjectType.UserTitle); }
        }

        public bool HasViewPermissionForUserTitle {
            get { return this.HasViewPermission(PermissionObjectType.UserTitle); }
        }

        public bool HasEditPermissionForUserTitle {
            get { return this.HasEditPermission(PermissionObjectType.UserTitle); }
        }

        public bool HasAddPermissionForUnitOfMeasure {
            get { return this.HasAddPermission(PermissionObjectType.UnitOfMeasure); }
        }

        public bool HasViewPermissionForUnitOfMeasure {
            get { return this.HasViewPermission(PermissionObjectType.UnitOfMeasure); }
        }

        public bool HasEditPermissionForUnitOfMeasure {
            get { return this.HasEditPermission(PermissionObjectType.UnitOfMeasure); }
        }

        public bool HasAddPermissionForItemMaker {
            get { return this.HasAddPermission(PermissionObjectType.ItemMaker); }
        }

        public bool HasAddPermissionForUnitOfMeasureType {
            get { return this.HasAddPermission(PermissionObjectType.UnitOfMeasureType); }
        }

        public bool HasViewPermissionForItemMaker {
            get { return this.HasViewPermission(PermissionObjectType.ItemMaker); }
        }

        public bool HasViewPermissionForUnitOfMeasureType {
            get { return this.HasViewPermission(PermissionObjectType.UnitOfMeasureType); }
        }

        public bool HasEditPermissionForItemMaker {
            get { return this.HasEditPermission(PermissionObjectType.ItemMaker); }
        }

        public bool HasEditPermissionForUnitOfMeasureType {
            get { return this.HasEditPermission(PermissionObjectType.UnitOfMeasureType); }
        }

        public bool HasUserFreeTextPermissionForSupplier {
            // Despite the UserFreeText naming, these call HasUseFreeTextPermission, so they test
            // the UseFreeText operation with Any access. They return the same values as
            // SupplierDataEntryPermission, ItemDataEntryPermission and
            // DeliveryLocationDataEntryPermission further down.
            get { return this.HasUseFreeTextPermission(PermissionObjectType.Supplier); }
        }

        public bool HasUserFreeTextPermissionForItem {
            get { return this.HasUseFreeTextPermission(PermissionObjectType.Item); }
        }

        public bool HasUserFreeTextPermissionForDeliveryLocation {
            get { return this.HasUseFreeTextPermission(PermissionObjectType.DeliveryLocation); }
        }

        public bool HasStockRoomPermissions {
            // This is true when the user holds any permission row on StockRequisitionInstance or
            // StockInstance, whatever its operation or access type. For example, a single
            // View/StockInstance/Own row is enough.
            get {
                // UserPermissions is null when Id is 0 and nothing was assigned. This check
                // returns false in that case before Any is reached.
                if (this.UserPermissions == null) return false;

                return this.UserPermissions.Any(item => 
                    item.ObjectType == PermissionObjectType.StockRequisitionInstance ||
                    item.ObjectType == PermissionObjectType.StockInstance
                );
            }
        }

        public bool HasAssetManagerPermissions {
            // This matches any operation and access type on AM, so a lone View/AM row makes it
            // true. It is broader than HasViewPermissionForAM and its siblings only in ignoring
            // the operation.
            get {
                if (this.UserPermissions == null) return false;

                return this.UserPermissions.Any(item => item.ObjectType == PermissionObjectType.AM);
            }
        }

        public bool HasFleetManagerPermissions {
            // This follows the same rule as HasAssetManagerPermissions, for the FM object type. It
            // is false when no permission collection exists.
            get {
                if (this.UserPermissions == null)
                    return false;

                return this.UserPermissions.Any(item => item.ObjectType == PermissionObjectType.FM);
            }
        }

        /// <summary>
        /// Same result as AdministerVelneNixPermission, since both test Edit on the application
        /// object type. The other Administer*Rights flags pair with the Administer*Permission flags
        /// in the same way.
        /// </summary>
        public bool HasAdministerVelneNixRights {
            get { return this.HasEditPermission(PermissionObjectType.VelneNixApplication); }
        }

        public bool HasAdministerStockRoomRights {
            get { return this.HasEditPermission(PermissionObjectType.StockRoomApplication); }
        }

        public bool HasAdministerAssetManagerRights {
            get { return this.HasEditPermission(PermissionObjectType.AssetManagerApplication); }
        }

        public bool HasAdministerFleetManagerRights {
            get { return this.HasEditPermission(PermissionObjectType.FleetManagerApplication); }
        }

        public bool HasAdministerStockRoomStockAndOrderingRights {
            get { return this.HasEditPermission(PermissionObjectType.StockRoomStockAndOrderingModule); }
        }

        public bool HasAdministerStockRoomWarehousingRights {
            get { return this.HasEditPermission(PermissionObjectType.StockRoomWarehousingModule); }
        }

        public bool HasViewPermissionForFleetItemFinancialDetails {
            // Only a View flag exists for FleetItemFinancialDetails. It uses Any access.
            get { return this.HasViewPermission(PermissionObjectType.FleetItemFinancialDetails); }
        }

        public bool HasAddPermissionForAdvanceReport {
            get { return this.HasAddPermission(PermissionObjectType.AdvanceReport); }
        }

        public bool HasEditPermissionForAdvanceReport {
            get { return this.HasEditPermission(PermissionObjectType.AdvanceReport); }
        }

        public bool HasViewPermissionForAdvanceReport {
            get { return this.HasViewPermission(PermissionObjectType.AdvanceReport); }
        }

        public bool PurchaseOrderViewOwnPermission {
            // The purchase-order instance flags call HasUserPermission with an explicit access
            // type, so Own, All and SpecificSubset are each tested on their own. For example, a
            // user with only a View/PurchaseOrderInstance/All row gets ViewAll true and both
            // ViewOwn and ViewSpecific false.
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }            
        }

        public bool PurchaseOrderViewAllPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.All); }            
        }

        public bool PurchaseOrderViewSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset); }            
        }

        public string PurchaseOrderViewSpecificSubset {
            get {
                // This returns String.Empty unless the user holds a View/PurchaseOrderInstance
                // grant with SpecificSubset access. In that case it lists the department rows
                // linked to that grant. For example, rows Sales/S1/C1 and Ops/O2/C1 give
                // "Sales/S1/C1; Ops/O2/C1; ", keeping the trailing separator.
                String result = String.Empty;
                if (this.PurchaseOrderViewSpecificPermission) {
                    // GetUserPermissionDepartmentsByPermission repeats the SpecificSubset lookup
                    // to get the grant's Id. It then filters UserPermissionDepartments on that Id.
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.View, PermissionObjectType.PurchaseOrderInstance);
                    foreach (var item in items) {
                        // Each department adds "Name/Code/Company" plus "; ". A null part is
                        // written as empty text, so a department with no code gives "Sales//C1; ".
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool PurchaseOrderEditOwnPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }
        }

        public bool PurchaseOrderEditAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.All); }
        }

        public bool PurchaseOrderEditSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This builds the same department list as PurchaseOrderViewSpecificSubset, keyed on the
        /// Edit operation for PurchaseOrderInstance. It is empty without the Edit SpecificSubset
        /// grant.
        /// </summary>
        public string PurchaseOrderEditSpecificSubset {
            get {
                String result = String.Empty;
                if (this.PurchaseOrderEditSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Edit, PermissionObjectType.PurchaseOrderInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool PurchaseOrderBehalfOwnPermission {
            // The Behalf flags test the Add operation on PurchaseOrderInstance, one flag per
            // access type.
            get { return this.HasUserPermission(PermissionOperation.Add, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }
        }

        public bool PurchaseOrderBehalfAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Add, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.All); }
        }

        public bool PurchaseOrderBehalfSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Add, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This builds the department list for the Add (Behalf) SpecificSubset grant on purchase
        /// orders, in the same "Name/Code/Company; " format.
        /// </summary>
        public string PurchaseOrderBehalfSpecificSubset {
            get {
                String result = String.Empty;
                if (this.PurchaseOrderBehalfSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Add, PermissionObjectType.PurchaseOrderInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool PurchaseOrderCancelOwnPermission {
            // The Cancel flags and their subset text follow the same per-access-type pattern,
            // using the Cancel operation.
            get { return this.HasUserPermission(PermissionOperation.Cancel, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }            
        }

        public bool PurchaseOrderCancelAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Cancel, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.All); }
        }

        public bool PurchaseOrderCancelSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Cancel, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists departments for the Cancel SpecificSubset grant on purchase orders. It
        /// returns String.Empty when that grant is absent.
        /// </summary>
        public string PurchaseOrderCancelSpecificSubset {
            get {
                String result = String.Empty;
                if (this.PurchaseOrderCancelSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Cancel, PermissionObjectType.PurchaseOrderInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool PurchaseOrderCompleteInvoicingOwnPermission {
            // The CompleteInvoicing flags test the Complete operation on PurchaseOrderInstance.
            get { return this.HasUserPermission(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }
        }

        public bool PurchaseOrderCompleteInvoicingAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.All); }
        }

        public bool PurchaseOrderCompleteInvoicingSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists departments for the Complete SpecificSubset grant, in the same format as the
        /// other purchase-order subset strings.
        /// </summary>
        public string PurchaseOrderCompleteInvoicingSpecificSubset {
            get {
                String result = String.Empty;
                if (this.PurchaseOrderCompleteInvoicingSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool PurchaseOrderApproveOwnPermission {
            // Purchase-order approval has only an Own flag. No All or SpecificSubset variant and
            // no subset text exist for it, unlike the invoice approve flags below.
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.Own); }
        }

        public bool PurchaseOrderGoodsReceivedOwnPermission {
            // The GoodsReceived flags test the View operation on the separate
            // PurchaseGoodsReceived object type, not on PurchaseOrderInstance.
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseGoodsReceived, PermissionAccessType.Own); }            
        }

        public bool PurchaseOrderGoodsReceivedAllPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseGoodsReceived, PermissionAccessType.All); }
        }

        public bool PurchaseOrderGoodsReceivedSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.PurchaseGoodsReceived, PermissionAccessType.SpecificSubset); }            
        }

        /// <summary>
        /// This lists departments for the View SpecificSubset grant on PurchaseGoodsReceived. The
        /// output format is "Name/Code/Company; ".
        /// </summary>
        public string PurchaseOrderGoodsReceivedSpecificSubset {
            get {
                String result = String.Empty;
                if (this.PurchaseOrderGoodsReceivedSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.View, PermissionObjectType.PurchaseGoodsReceived);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool InvoiceViewOwnPermission {
            // The invoice block repeats the purchase-order pattern on InvoiceInstance. It has Own,
            // All and SpecificSubset flags for View, Edit and Approve, and each SpecificSubset
            // flag has a department list.
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.InvoiceInstance, PermissionAccessType.Own); }
        }

        public bool InvoiceViewAllPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.InvoiceInstance, PermissionAccessType.All); }
        }

        public bool InvoiceViewSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.InvoiceInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists departments for the View SpecificSubset grant on InvoiceInstance, or returns
        /// String.Empty without that grant.
        /// </summary>
        public string InvoiceViewSpecificSubset {
            get {
                String result = String.Empty;
                if (this.InvoiceViewSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.View, PermissionObjectType.InvoiceInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool InvoiceEditOwnPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.InvoiceInstance, PermissionAccessType.Own); }
        }

        public bool InvoiceEditAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.InvoiceInstance, PermissionAccessType.All); }
        }

        public bool InvoiceEditSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.InvoiceInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists departments for the Edit SpecificSubset grant on InvoiceInstance.
        /// </summary>
        public string InvoiceEditSpecificSubset {
            get {
                String result = String.Empty;
                if (this.InvoiceEditSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Edit, PermissionObjectType.InvoiceInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool InvoiceApproveOwnPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.InvoiceInstance, PermissionAccessType.Own); }
        }

        public bool InvoiceApproveAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.InvoiceInstance, PermissionAccessType.All); }
        }

        public bool InvoiceApproveSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.InvoiceInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists departments for the Approve SpecificSubset grant on InvoiceInstance.
        /// </summary>
        public string InvoiceApproveSpecificSubset {
            get {
                String result = String.Empty;
                if (this.InvoiceApproveSpecificPermission) {
                    var items = this.GetUserPermissionDepartmentsByPermission(PermissionOperation.Approve, PermissionObjectType.InvoiceInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}/{2}", item.DepartmentName, item.DepartmentCode, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool InvoiceDocumentAllPermission {
            // InvoiceDocumentInstance has only All and SpecificSubset View flags, with no Own
            // flag. Its subset is scoped by company rather than department.
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.InvoiceDocumentInstance, PermissionAccessType.All); }
        }

        public bool InvoiceDocumentSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.View, PermissionObjectType.InvoiceDocumentInstance, PermissionAccessType.SpecificSubset); }
        }

        public string InvoiceDocumentSpecificSubset {
            get {
                // This lists companies for the View SpecificSubset grant on
                // InvoiceDocumentInstance, taken from UserPermissionCompanies. For example,
                // companies Main/C1 and North/C2 give "Main/C1; North/C2; ".
                String result = String.Empty;
                if (this.InvoiceDocumentSpecificPermission) {
                    var items = this.GetUserPermissionCompaniesByPermission(PermissionOperation.View, PermissionObjectType.InvoiceDocumentInstance);
                    foreach (var item in items) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}", item.CompanyName, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool NonPOInvoiceEditOwnPermission {
            // The non-PO invoice flags test NonPOInvoiceInstance with Edit and Approve, one flag
            // per access type. Their subsets are company lists.
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.Own); }
        }

        public bool NonPOInvoiceEditAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.All); }
        }

        public bool NonPOInvoiceEditSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.SpecificSubset); }
        }

        public string NonPOInvoiceEditSpecificSubset {
            get {
                String result = String.Empty;
                if (this.NonPOInvoiceEditSpecificPermission) {
                    var items = this.GetUserPermissionCompaniesByPermission(PermissionOperation.Edit, PermissionObjectType.NonPOInvoiceInstance);
                    // GetUserPermissionCompaniesByPermission returns null when the company
                    // collection is null or empty, or when no usable grant is found. The ??
                    // fallback turns that into an empty loop, so the property returns
                    // String.Empty.
                    foreach (var item in items ?? Enumerable.Empty<Objects.UserPermissionCompany>()) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}", item.CompanyName, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public bool NonPOInvoiceApproveOwnPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.Own); }
        }

        public bool NonPOInvoiceApproveAllPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.All); }
        }

        public bool NonPOInvoiceApproveSpecificPermission {
            get { return this.HasUserPermission(PermissionOperation.Approve, PermissionObjectType.NonPOInvoiceInstance, PermissionAccessType.SpecificSubset); }
        }

        /// <summary>
        /// This lists companies for the Approve SpecificSubset grant on NonPOInvoiceInstance. It
        /// uses the same null fallback as the Edit version.
        /// </summary>
        public string NonPOInvoiceApproveSpecificSubset {
            get {
                String result = String.Empty;
                if (this.NonPOInvoiceApproveSpecificPermission) {
                    var items = this.GetUserPermissionCompaniesByPermission(PermissionOperation.Approve, PermissionObjectType.NonPOInvoiceInstance);
                    foreach (var item in items ?? Enumerable.Empty<Objects.UserPermissionCompany>()) {
                        result += String.Format("{0}; ", String.Format("{0}/{1}", item.CompanyName, item.CompanyCode));
                    }
                }
                return result;
            }
        }

        public string UserPermissionForCategories {
            get {
                // Unlike the subset strings, this is not gated by any permission flag. It lists
                // every category row loaded for the user as "CategoryName/CategoryCode; ", so
                // categories Paper/P1 and Toner/T2 give "Paper/P1; Toner/T2; ".
                String result = String.Empty;

                foreach (var item in this.UserPermissionCategories) {
                    result += String.Format("{0}; ", String.Format("{0}/{1}", item.CategoryName, item.CategoryCode));
                }
                return result;
            }
        }

        public string UserPermissionForLocations {
            get {
                // This lists every delivery location row loaded for the user as
                // "DeliveryLocationName; ", with no permission gate and a trailing separator.
                String result = String.Empty;

                foreach (var item in this.UserPermissionLocations) {
                    result += String.Format("{0}; ", item.DeliveryLocationName);
                }
                return result;
            }
        }

        public bool SupplierDataEntryPermission {
            // The DataEntry flags test UseFreeText with Any access through the private
            // HasUserPermission. ChargeToAccountDataEntryPermission has no For-object counterpart
            // above.
            get { return this.HasUserPermission(PermissionOperation.UseFreeText, PermissionObjectType.Supplier); }
        }

        public bool DeliveryLocationDataEntryPermission {
            get { return this.HasUserPermission(PermissionOperation.UseFreeText, PermissionObjectType.DeliveryLocation); }
        }

        public bool ChargeToAccountDataEntryPermission {
            get { return this.HasUserPermission(PermissionOperation.UseFreeText, PermissionObjectType.ChargeToAccount); }
        }

        public bool ItemDataEntryPermission {
            get { return this.HasUserPermission(PermissionOperation.UseFreeText, PermissionObjectType.Item); }
        }

        public bool AdministerVelneNixPermission {
            // These call HasUserPermission with Edit and Any access. That reaches the same lookup
            // as HasEditPermission, which the Administer*Rights flags use.
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.VelneNixApplication); }
        }

        public bool AdministerStockRoomPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.StockRoomApplication); }
        }

        public bool AdministerAssetManagerPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.AssetManagerApplication); }
        }

        public bool AdministerFleetManagerPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.FleetManagerApplication); }
        }

        public bool AdministerStockRoomStockAndOrderingPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.StockRoomStockAndOrderingModule); }
        }

        public bool AdministerStockRoomWarehousingPermission {
            get { return this.HasUserPermission(PermissionOperation.Edit, PermissionObjectType.StockRoomWarehousingModule); }
        }

        /// <summary>
        /// This is true when GetUserPermissionByPermission finds any row. The access type defaults
        /// to Any, which matches a row of any access type.
        /// </summary>
        private bool HasUserPermission(PermissionOperation operation, PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(operation, objectType, accessType) != null);
        }

        /// <summary>
        /// Each public Has*Permission helper fixes one operation and passes the object type and
        /// access type through. A null or empty permission collection makes all of them false.
        /// </summary>
        public bool HasAddPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.Add, objectType, accessType) != null);
        }

        public bool HasEditPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.Edit, objectType, accessType) != null);
        }

        public bool HasViewPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.View, objectType, accessType) != null);
        }

        public bool HasDeletePermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.Edit, objectType, accessType) != null);
        }

        public bool HasApprovePermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.Approve, objectType, accessType) != null);
        }

        public bool HasCancelPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.Cancel, objectType, accessType) != null);
        }

        public bool HasUseFreeTextPermission(PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            return (this.GetUserPermissionByPermission(PermissionOperation.UseFreeText, objectType, accessType) != null);
        }
        #endregion

        #region Linked Objects
        /// <summary>
        /// These backing fields stay null until the matching property is read on an instance with a
        /// nonzero Id, or a collection is assigned through its setter.
        /// </summary>
        private UserPermissionCollection userPermissions;
        private UserPermissionDepartmentCollection userPermissionDepartments;
        private UserPermissionCompanyCollection userPermissionCompanies;
        private UserPermissionCategoryCollection userPermissionCategories;
        private UserPermissionLocationCollection userPermissionLocations;

        /// <summary>
        /// Reading each property here builds its collection first when Id is nonzero, so Load then
        /// runs on all five. With Id 0 and nothing assigned, every call is skipped and nothing
        /// loads.
        /// </summary>
        public override void LoadLinkedData() {
            if (this.UserPermissions != null) this.UserPermissions.Load();
            if (this.UserPermissionDepartments != null) this.UserPermissionDepartments.Load();
            if (this.UserPermissionCompanies != null) this.UserPermissionCompanies.Load();
            if (this.UserPermissionCategories != null) this.UserPermissionCategories.Load();
            if (this.UserPermissionLocations != null) this.UserPermissionLocations.Load();
        }

        public UserPermissionCollection UserPermissions {
            get {
                // The collection is created once, filtered ByUser with the current Id, and then
                // cached in the field. Assigning through the setter replaces it. Assigning null
                // lets the next read build a fresh collection when Id is nonzero.
                if (this.userPermissions == null && this.Id != 0)
                    this.userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, this.Id);
                return this.userPermissions;
            }
            set {
                this.userPermissions = value;
            }
        }

        public UserPermissionDepartmentCollection UserPermissionDepartments {
            get {
                // This uses the same lazy, cached, per-user pattern as UserPermissions, for the
                // department rows that the department subset lookups filter on UserPermissionId.
                if (this.userPermissionDepartments == null && this.Id != 0)
                    this.userPermissionDepartments = new UserPermissionDepartmentCollection(UserPermissionDepartmentCollection.Filter.ByUser, this.Id);
                return this.userPermissionDepartments;
            }
            set {
                this.userPermissionDepartments = value;
            }
        }

        public UserPermissionCompanyCollection UserPermissionCompanies {
            get {
                // This uses the same lazy pattern, for the company rows used by the
                // invoice-document and non-PO invoice subsets.
                if (this.userPermissionCompanies == null && this.Id != 0)
                    this.userPermissionCompanies = new UserPermissionCompanyCollection(UserPermissionCompanyCollection.Filter.ByUser, this.Id);
                return this.userPermissionCompanies;
            }
            set {
                this.userPermissionCompanies = value;
            }
        }

        public UserPermissionCategoryCollection UserPermissionCategories {
            get {
                // This uses the same lazy pattern, for the category rows listed by
                // UserPermissionForCategories.
                if (this.userPermissionCategories == null && this.Id != 0)
                    this.userPermissionCategories = new UserPermissionCategoryCollection(UserPermissionCategoryCollection.Filter.ByUser, this.Id);
                return this.userPermissionCategories;
            }
            set {
                this.userPermissionCategories = value;
            }
        }

        public UserPermissionLocationCollection UserPermissionLocations {
            get {
                // This uses the same lazy pattern, for the location rows listed by
                // UserPermissionForLocations.
                if (this.userPermissionLocations == null && this.Id != 0)
                    this.userPermissionLocations = new UserPermissionLocationCollection(UserPermissionLocationCollection.Filter.ByUser, this.Id);
                return this.userPermissionLocations;
            }
            set {
                this.userPermissionLocations = value;
            }
        }

        /// <summary>
        /// This returns the first permission row whose operation and object type match, and whose
        /// access type also matches unless Any is passed. For example, with rows View/PO/Own then
        /// View/PO/All, a query with Any returns the Own row, while a query with All returns the
        /// All row. No collection, or an empty one, gives null.
        /// </summary>
        public Objects.UserPermission GetUserPermissionByPermission(PermissionOperation operation, PermissionObjectType objectType, PermissionAccessType accessType = PermissionAccessType.Any) {
            // The property is read before the field so the lazy getter can create the collection.
            // The field used on the next line is filled only by that read.
            if (this.UserPermissions != null && this.UserPermissions.Count > 0) {
                return this.userPermissions.FirstOrDefault(item => item.Operation == operation && item.ObjectType == objectType &&
                    (accessType == PermissionAccessType.Any || item.AccessType == accessType));
            }
            else return null;
        }

        public IEnumerable<Objects.UserPermissionDepartment> GetUserPermissionDepartmentsByPermission(PermissionOperation operation, PermissionObjectType objectType) {
            // This returns null when the department collection is null or empty, when there is no
            // SpecificSubset grant for the operation and object type, or when that grant's Id is
            // 0. The department check runs first, so the permission lookup is skipped when there
            // are no departments.
            if (this.UserPermissionDepartments != null && this.UserPermissionDepartments.Count > 0) {
                Objects.UserPermission permission = this.GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
                // A grant whose Id is 0 is treated as no grant, so the join below runs only with a
                // nonzero permission Id.
                if (permission == null || permission.Id == 0) return null;

                // Where is deferred, so the filter on UserPermissionId runs each time the caller
                // enumerates the result.
                return this.UserPermissionDepartments.Where(item => item.UserPermissionId == permission.Id);
            }
            else return null;
        }

        public IEnumerable<Objects.UserPermissionCompany> GetUserPermissionCompaniesByPermission(PermissionOperation operation, PermissionObjectType objectType) {
            // This follows the same steps and null cases as the department version, but filters
            // UserPermissionCompanies on the SpecificSubset grant's Id.
            if (this.UserPermissionCompanies != null && this.UserPermissionCompanies.Count > 0) {
                Objects.UserPermission permission = this.GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
                if (permission == null || permission.Id == 0) return null;

                return this.UserPermissionCompanies.Where(item => item.UserPermissionId == permission.Id);
            }
            else return null;
        }

        public Objects.UserPermissionDepartment GetUserPermissionDepartmentByPermissionAndDepartment(PermissionOperation operation, PermissionObjectType objectType, int departmentId) {
            // This returns the first department row tied to the SpecificSubset grant with the
            // given departmentId. For example, departmentId 7 finds the row with DepartmentId 7
            // under that grant's Id. It returns null when there is no such row, no grant, a grant
            // Id of 0, or no departments.
            if (this.UserPermissionDepartments != null && this.UserPermissionDepartments.Count > 0) {
                Objects.UserPermission permission = this.GetUserPermissionByPermission(operation, objectType, PermissionAccessType.SpecificSubset);
                if (permission == null || permission.Id == 0) return null;

                return this.UserPermissionDepartments.FirstOrDefault(item => item.UserPermissionId == permission.Id && item.DepartmentId == departmentId);
            }
            else return null;
        }
		#endregion
    }
}
