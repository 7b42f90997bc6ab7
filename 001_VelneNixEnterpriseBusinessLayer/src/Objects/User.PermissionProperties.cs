/*
 * Exposes a user's rights as read-only boolean properties plus two department-scoped methods, so
 * callers get a yes/no answer before offering or running an action. Almost every member has the
 * same shape: IsSystem short-circuits to true, otherwise one helper (HasAddPermission,
 * HasViewPermission, HasEditPermission, HasDeletePermission, HasCancelPermission,
 * HasApprovePermission, HasManagePermission or HasUseFreeTextPermission) is asked about one object
 * type, usually with access type Any. Nothing is cached; each read calls IsSystem and the helper
 * again. HasAdminConsolePermissions instead scans UserPermissions entries directly, and the
 * ByDepartment methods add the user's own department and a per-department lookup.
 */
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects {
	public partial class User : ShAuditBase, IUser, IGroup {

		#region Computed Properties

		/// <summary>
		/// IsSystem is evaluated first, and because || short-circuits, a system user gets true
		/// without the helper being called at all. Every single-helper property in this region
		/// follows that order. ChargeToAccount has only this Delete property; there are no Add,
		/// View or Edit counterparts for it here.
		/// </summary>
		public bool HasDeletePermissionForChargeTo {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.ChargeToAccount, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Asks about object type GLCode, so this property and HasAddPermissionForGLCode always
		/// return the same value. The same holds for the View, Edit and Delete pairs, so either
		/// name can be used and a change to one pair must be made to both to keep them equal.
		/// </summary>
		public bool HasAddPermissionForGeneralLedger {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForGeneralLedger {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForGeneralLedger {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForGeneralLedger {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// PR has Add, Edit and Delete properties but no View property in this set; the PO group
		/// below has the same three.
		/// </summary>
		public bool HasAddPermissionForPR {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.PR, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForPR {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.PR, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForPR {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.PR, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForPO {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.PO, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForPO {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.PO, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForPO {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.PO, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Permission.PermissionAccessType.Any is passed straight through; how Any is matched
		/// against the user's stored access types is decided by the helper, not by these
		/// properties.
		/// </summary>
		public bool HasAddPermissionForRole {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Role, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForRole {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Role, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForRole {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Role, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForRole {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Role, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForCurrency {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Currency, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForCurrency {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Currency, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForCurrency {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Currency, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForCurrency {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Currency, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForCompany {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Company, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForCompany {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Company, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForCompany {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Company, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForCompany {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Company, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Object type User also counts toward HasAdminConsolePermissions, but that property reads
		/// UserPermissions entries itself instead of calling these helpers.
		/// </summary>
		public bool HasAddPermissionForUser {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.User, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForUser {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.User, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForUser {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.User, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForUser {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.User, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Same object type as the GeneralLedger group above, so each of these four equals its
		/// GeneralLedger twin.
		/// </summary>
		public bool HasAddPermissionForGLCode {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForGLCode {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForGLCode {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForGLCode {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.GLCode, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForTax {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Tax, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForTax {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Tax, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForTax {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Tax, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForTax {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Tax, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForTerm {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Term, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForTerm {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Term, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForTerm {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Term, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForTerm {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Term, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForCategory {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.Category, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForCategory {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.Category, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForCategory {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.Category, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForCategory {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.Category, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForItemAccount {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.ItemAccount, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForItemAccount {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.ItemAccount, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForItemAccount {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.ItemAccount, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForItemAccount {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.ItemAccount, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForItemBundle {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.ItemBundle, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForItemBundle {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.ItemBundle, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForItemBundle {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.ItemBundle, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForItemBundle {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.ItemBundle, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForRequisitionReason {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.RequisitionReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForRequisitionReason {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.RequisitionReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForRequisitionReason {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.RequisitionReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForRequisitionReason {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.RequisitionReason, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// AM and FM below follow the same four-operation pattern as the other object types; each
		/// property differs only in the operation helper it calls.
		/// </summary>
		public bool HasAddPermissionForAM {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.AM, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForAM {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.AM, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForAM {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.AM, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForAM {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.AM, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// AssetAssignmentReason, FleetAssignmentReason, UserTitle, ItemMaker and UnitOfMeasureType
		/// are not among the object types that HasAdminConsolePermissions counts.
		/// </summary>
		public bool HasAddPermissionForAssetAssignmentReason
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.AssetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForAssetAssignmentReason
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.AssetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForAssetAssignmentReason
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.AssetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForAssetAssignmentReason
		{
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.AssetAssignmentReason, Permission.PermissionAccessType.Any); }
		}


		public bool HasAddPermissionForFM
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.FM, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForFM
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.FM, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForFM
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.FM, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForFM
		{
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.FM, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForFleetAssignmentReason
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.FleetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForFleetAssignmentReason
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.FleetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForFleetAssignmentReason
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.FleetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForFleetAssignmentReason
		{
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.FleetAssignmentReason, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForUserTitle {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.UserTitle, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForUserTitle {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.UserTitle, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForUserTitle {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.UserTitle, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForUserTitle {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.UserTitle, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForUnitOfMeasure {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.UnitOfMeasure, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForUnitOfMeasure {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.UnitOfMeasure, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForUnitOfMeasure {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.UnitOfMeasure, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForUnitOfMeasure {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.UnitOfMeasure, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// ItemMaker and UnitOfMeasureType properties alternate by operation (Add, Add, View, View,
		/// and so on) instead of being grouped by type; each still asks only about its own object
		/// type.
		/// </summary>
		public bool HasAddPermissionForItemMaker {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.ItemMaker, Permission.PermissionAccessType.Any); }
		}

		public bool HasAddPermissionForUnitOfMeasureType
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.UnitOfMeasureType, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForItemMaker {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.ItemMaker, Permission.PermissionAccessType.Any); }
		}

		public bool HasViewPermissionForUnitOfMeasureType
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.UnitOfMeasureType, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForItemMaker {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.ItemMaker, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForUnitOfMeasureType
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.UnitOfMeasureType, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForItemMaker {
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.ItemMaker, Permission.PermissionAccessType.Any); }
		}

		public bool HasDeletePermissionForUnitOfMeasureType
		{
			get { return IsSystem || HasDeletePermission(Permission.PermissionObjectType.UnitOfMeasureType, Permission.PermissionAccessType.Any); }
		}


		/// <summary>
		/// These four call HasUseFreeTextPermission, an operation separate from Add, View, Edit and
		/// Delete. An entry whose operation is UseFreeText never counts toward
		/// HasAdminConsolePermissions, so free-text rights on Supplier, Item, Department or
		/// DeliveryLocation do not on their own make that property true for a non-system user.
		/// </summary>
		public bool HasUserFreeTextPermissionForSupplier {
			get { return IsSystem || HasUseFreeTextPermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any); }
		}

		public bool HasUserFreeTextPermissionForItem {
			get { return IsSystem || HasUseFreeTextPermission(Permission.PermissionObjectType.Item, Permission.PermissionAccessType.Any); }
		}

		public bool HasUserFreeTextPermissionForDepartment {
			get { return IsSystem || HasUseFreeTextPermission(Permission.PermissionObjectType.Department, Permission.PermissionAccessType.Any); }
		}

		public bool HasUserFreeTextPermissionForDeliveryLocation {
			get { return IsSystem || HasUseFreeTextPermission(Permission.PermissionObjectType.DeliveryLocation, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// True for a system user, or when at least one UserPermissions entry has an operation
		/// other than UseFreeText on one of the 16 object types listed; Any stops at the first
		/// matching entry.
		/// </summary>
		public bool HasAdminConsolePermissions {
			get {
				// This null check runs before IsSystem, so with a null UserPermissions the result
				// is false even when IsSystem is true; it also keeps Enumerable.Any from throwing
				// on a null source.
				if (UserPermissions == null) return false;

				// Only Operation and ObjectType are tested; the entry's access type is not looked
				// at, so an Own entry counts like an All entry. Example: a single entry with View
				// on Tax gives true; a single UseFreeText entry on Supplier gives false; an Add
				// entry on PO gives false because PO is not listed. PR, PO, AM, FM and the reason,
				// title, maker and unit-type objects are not in the list.
				return IsSystem || UserPermissions.Any(item => item.Operation != Permission.PermissionOperation.UseFreeText &&
						(item.ObjectType == Permission.PermissionObjectType.User ||
						 item.ObjectType == Permission.PermissionObjectType.Role ||
						 item.ObjectType == Permission.PermissionObjectType.Department ||
						 item.ObjectType == Permission.PermissionObjectType.Supplier ||
						 item.ObjectType == Permission.PermissionObjectType.Item ||
						 item.ObjectType == Permission.PermissionObjectType.DeliveryLocation ||
						 item.ObjectType == Permission.PermissionObjectType.ItemBundle ||
						 item.ObjectType == Permission.PermissionObjectType.Currency ||
						 item.ObjectType == Permission.PermissionObjectType.ChargeToAccount ||
						 item.ObjectType == Permission.PermissionObjectType.Company ||
						 item.ObjectType == Permission.PermissionObjectType.Tax ||
						 item.ObjectType == Permission.PermissionObjectType.GLCode ||
						 item.ObjectType == Permission.PermissionObjectType.Category ||
						 item.ObjectType == Permission.PermissionObjectType.Term ||
						 item.ObjectType == Permission.PermissionObjectType.UnitOfMeasure ||
						 item.ObjectType == Permission.PermissionObjectType.ItemAccount));
			}
		}

		/// <summary>
		/// Tests only the View operation on PurchaseGoodsReceived.
		/// </summary>
		public bool HasAnyGRNRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.PurchaseGoodsReceived, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// The PurchaseOrderInstance properties each map one right to one operation: Edit here,
		/// then Cancel, Approve, Add for on-behalf, and View.
		/// </summary>
		public bool HasAnyEditPurchaseOrderRights {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyEditPurchaseRequisitionRights {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.PurchaseRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyOrderCancellationRights {
			get { return IsSystem || HasCancelPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyOrderAuthoriseRights {
			get { return IsSystem || HasApprovePermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// On-behalf ordering is read as the Add operation on PurchaseOrderInstance with access
		/// type Any.
		/// </summary>
		public bool HasAnyOrderBehalfRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyOrderViewRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyViewInvoiceRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Administering invoices is read as the Edit operation on InvoiceInstance; approving uses
		/// the separate Approve operation below.
		/// </summary>
		public bool HasAnyAdministerInvoiceRights {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyApproveInvoiceRights
		{
			get { return IsSystem || HasApprovePermission(Permission.PermissionObjectType.InvoiceInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyWorksOrderViewRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Same check as HasAddPermissionForWorksOrder: both call HasAddPermission on
		/// WorksOrderInstance with Any, so they always agree.
		/// </summary>
		public bool HasAnyWorksOrderBehalfRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyWorksOrderCancellationRights {
			get { return IsSystem || HasCancelPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Two separate helper calls, one for All and one for SpecificSubset, joined by ||. Own is
		/// not one of the access types asked for, so the result depends only on what the helper
		/// returns for those two values.
		/// </summary>
		public bool HasAllOrSpecificWorksOrderOnBehalfRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.All) ||
				HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.SpecificSubset);
			}
		}

		public bool HasAddPermissionForWorksOrder {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasEditPermissionForWorksOrder {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Decides whether the user may add a works order for the given department, trying three
		/// checks in order and stopping at the first that passes: Add with All access, Add with Own
		/// access when the department is the user's own, then a per-department grant returned by
		/// GetUserPermissionDepartmentByPermissionAndDepartment.
		/// </summary>
		public bool HasAddPermissionForWorksOrderByDepartment(int departmentId)
		{
			// this.departmentId is the user's field, while departmentId alone is the parameter of
			// the same name; without this. the comparison would always be true and the Own branch
			// would ignore the department. Example: field 7 with Own add granted and argument 7
			// gives true by the second check; argument 9 fails it and is true only if the lookup
			// returns a non-null grant for Add on WorksOrderInstance in department 9.
			return IsSystem || HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.All) ||
			       (this.departmentId == departmentId && HasAddPermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Own)) ||
			       GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Add, Permission.PermissionObjectType.WorksOrderInstance, departmentId) != null;
		}

		/// <summary>
		/// Same three-step shape as the Add method above, with Approve used in both helper calls
		/// and passed to the department lookup as PermissionOperation.Approve.
		/// </summary>
		public bool HasApprovePermissionForWorksOrderByDepartment(int departmentId)
		{
			// As above, this. selects the user's department field over the parameter; the lookup
			// runs only when neither the All check nor the matching-department Own check succeeds.
			return IsSystem || HasApprovePermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.All) ||
			       (this.departmentId == departmentId && HasApprovePermission(Permission.PermissionObjectType.WorksOrderInstance, Permission.PermissionAccessType.Own)) ||
			       GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Approve, Permission.PermissionObjectType.WorksOrderInstance, departmentId) != null;
		}

		/// <summary>
		/// The StockRequisitionInstance properties split by operation: Edit, Cancel, Approve, Add
		/// for on-behalf, and View, mostly with access type Any.
		/// </summary>
		public bool HasAnyStockRequisitionEditRights {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyStockRequisitionCancelRights {
			get { return IsSystem || HasCancelPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyStockRequisitionApproveRights {
			get { return IsSystem || HasApprovePermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Same check as HasAnyStockRequisitionAddRights below; both call HasAddPermission on
		/// StockRequisitionInstance with Any.
		/// </summary>
		public bool HasAnyStockRequisitionOnBehalfRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAllOrSpecificStockRequisitionOnBehalfRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) ||
				HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.SpecificSubset);
			}
		}

		/// <summary>
		/// The only property here that asks for access type Own by itself; it complements
		/// HasAllOrSpecificStockRequisitionOnBehalfRights, which asks only for All and
		/// SpecificSubset.
		/// </summary>
		public bool HasOwnStockRequisitionOnBehalfRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own); }
		}

		/// <summary>
		/// Two View lookups, All and SpecificSubset, joined by ||; Own is not asked for.
		/// </summary>
		public bool HasAllOrSpecificStockRequisitionViewRights
		{
			get
			{
				return IsSystem || HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) ||
				       HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.SpecificSubset);
			}
		}

		public bool HasAnyStockRequisitionAddRights {
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyStockRequisitionViewRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyStockEditRights {
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyStockViewRights {
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// The only property in this region that calls HasManagePermission, asking about
		/// StockInstance with Any.
		/// </summary>
		public bool HasAnyStockManageRights {
			get { return IsSystem || HasManagePermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Any); }
		}


		public bool HasAnyAssetAssignmentEditRights
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetAssignmentCancelRights
		{
			get { return IsSystem || HasCancelPermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetAssignmentApproveRights
		{
			get { return IsSystem || HasApprovePermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Same check as HasAnyAssetAssignmentAddRights below; both call HasAddPermission on
		/// AssetAssignmentInstance with Any.
		/// </summary>
		public bool HasAnyAssetAssignmentOnBehalfRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetAssignmentAddRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetAssignmentViewRights
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.AssetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// These use AssetItemInstance, a different object type from AssetAssignmentInstance above,
		/// and cover only Add, Edit and View.
		/// </summary>
		public bool HasAnyAssetAddRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.AssetItemInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetEditRights
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.AssetItemInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyAssetViewRights
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.AssetItemInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// The FleetAssignmentInstance group mirrors the AssetAssignmentInstance group: Edit,
		/// Cancel, Approve, on-behalf, Add and View, all with Any.
		/// </summary>
		public bool HasAnyFleetAssignmentEditRights
		{
			get { return IsSystem || HasEditPermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyFleetAssignmentCancelRights
		{
			get { return IsSystem || HasCancelPermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyFleetAssignmentApproveRights
		{
			get { return IsSystem || HasApprovePermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// Same check as HasAnyFleetAssignmentAddRights below; both call HasAddPermission on
		/// FleetAssignmentInstance with Any.
		/// </summary>
		public bool HasAnyFleetAssignmentOnBehalfRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		public bool HasAnyFleetAssignmentAddRights
		{
			get { return IsSystem || HasAddPermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		/// <summary>
		/// As with every property in this region, IsSystem is evaluated first and the helper runs
		/// only for a non-system user.
		/// </summary>
		public bool HasAnyFleetAssignmentViewRights
		{
			get { return IsSystem || HasViewPermission(Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Any); }
		}

		#endregion
	}
}
