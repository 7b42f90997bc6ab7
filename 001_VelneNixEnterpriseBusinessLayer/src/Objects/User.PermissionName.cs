/*
 * Turns one UserPermission into a localized display label for the permission lists on User, and
 * returns an empty string when the permission should not be shown. A single internal static method
 * checks object type, operation and access type against a long ordered chain of conditions, and
 * the first branch that matches builds the label. Each label is made of "Admin" resource strings
 * fetched through StaticProxy.Local.GetString and joined with " - ". Branches for module-specific
 * objects also depend on the ModuleManager visibility flags, so the same permission can produce a
 * label or an empty string depending on which modules are visible.
 */
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Shared.Managers;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	public partial class User : ShAuditBase, VelneNix.Shared.BusinessLayer.Interfaces.IUser, IGroup
	{
		#region Permissions

		#region Privates

		/// <summary>
		/// Builds the label in two stages. Pick the first matching branch in the if/else-if chain,
		/// then narrow by operation and access type inside it. Any combination that no inner test
		/// covers leaves the initial empty string in place. Set ignoreSpecificSubsetPermission to
		/// true to hide every SpecificSubset permission, whatever its object type or operation.
		/// </summary>
		internal static string BuildPermissionName(UserPermission currentUserPermission, bool ignoreSpecificSubsetPermission)
		{
			// This check runs before any other, so when the flag is true no SpecificSubset branch
			// further down can be reached. That includes the special-location and category
			// branches at the end, which accept only SpecificSubset.
			if (ignoreSpecificSubsetPermission && currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
				return string.Empty;

			// Acts as the default result. Any branch that matches nothing inside it returns this
			// empty string, never null.
			var permissionName = string.Empty;

			// The administration branch covers object types whose numeric value is below 100, but
			// only for Add, Edit, View or Approve. Once this condition holds, none of the else-if
			// branches below are tried. So a type below 100 with one of these operations that the
			// switch does not map gives an empty label, even if a later branch names that type.
			// Other operations on low-numbered types, such as UseFreeText, fall through to the
			// later branches.
			if ((int)currentUserPermission.ObjectType < 100 &&
				 (currentUserPermission.Operation == Permission.PermissionOperation.Add ||
				  currentUserPermission.Operation == Permission.PermissionOperation.Edit ||
				  currentUserPermission.Operation == Permission.PermissionOperation.View ||
				  currentUserPermission.Operation == Permission.PermissionOperation.Approve))
			{
				// Null means "no label for this type". It stays null for any type the switch
				// lacks, and for module-gated types whose module is hidden.
				string objectTypeName = null;
				// The switch has no default case. It only picks the middle part of the label,
				// while the operation is appended later through ToLocalizedString.
				switch (currentUserPermission.ObjectType)
				{
					case Permission.PermissionObjectType.User:
						// Most cases map directly to a resource key named after the object type. A
						// few key names differ from the enum name, such as DeliveryLocation
						// mapping to the Delivery key and ChargeToAccount mapping to the ChargeTo
						// key.
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_User_DisplayName");
						break;
					case Permission.PermissionObjectType.Role:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Role_DisplayName");
						break;
					case Permission.PermissionObjectType.Department:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Department_DisplayName");
						break;
					case Permission.PermissionObjectType.Company:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Company_DisplayName");
						break;
					case Permission.PermissionObjectType.Supplier:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Supplier_DisplayName");
						break;
					case Permission.PermissionObjectType.Item:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Item_DisplayName");
						break;
					case Permission.PermissionObjectType.PR:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_PR_DisplayName");
						break;
					case Permission.PermissionObjectType.PO:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_PO_DisplayName");
						break;
					case Permission.PermissionObjectType.DeliveryLocation:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Delivery_DisplayName");
						break;
					case Permission.PermissionObjectType.Currency:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Currency_DisplayName");
						break;
					case Permission.PermissionObjectType.ChargeToAccount:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_ChargeTo_DisplayName");
						break;
					case Permission.PermissionObjectType.Tax:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Tax_DisplayName");
						break;
					case Permission.PermissionObjectType.Term:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Term_DisplayName");
						break;
					case Permission.PermissionObjectType.GLCode:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_GLCode_DisplayName");
						break;
					case Permission.PermissionObjectType.Category:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Category_DisplayName");
						break;
					case Permission.PermissionObjectType.ItemAccount:
						// Stock-room object types get a name only while IsStockRoomVisible is
						// true. Otherwise objectTypeName stays null and the permission produces an
						// empty label instead of falling through to another branch.
						if (ModuleManager.IsStockRoomVisible)
							objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_ItemAccount_DisplayName");
						break;
					// Same stock-room gating as ItemAccount. A hidden module yields an empty label
					// for this bundle type.
					case Permission.PermissionObjectType.ItemBundle:
						if (ModuleManager.IsStockRoomVisible)
							objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_ItemBundle_DisplayName");
						break;
					case Permission.PermissionObjectType.RequisitionReason:
						// Requisition reasons follow the same stock-room visibility rule as the
						// two cases above.
						if (ModuleManager.IsStockRoomVisible)
							objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_RequisitionReason_DisplayName");
						break;
					case Permission.PermissionObjectType.FM:
						// Fleet-manager types in the administration branch depend on
						// IsFleetManagerVisible in the same way that the stock-room types depend
						// on IsStockRoomVisible.
						if (ModuleManager.IsFleetManagerVisible)
							objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_FM_DisplayName");
						break;
					case Permission.PermissionObjectType.FleetAssignmentReason:
						// With the fleet module hidden, assignment reasons get no name, and the
						// method returns an empty string for them.
						if (ModuleManager.IsFleetManagerVisible)
							objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_FleetAssignmentReason_DisplayName");
						break;
					case Permission.PermissionObjectType.UserTitle:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_UserTitle_DisplayName");
						break;
					case Permission.PermissionObjectType.UnitOfMeasure:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_UnitOfMeasure_DisplayName");
						break;
					case Permission.PermissionObjectType.ItemMaker:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_ItemMaker_DisplayName");
						break;
					case Permission.PermissionObjectType.UnitOfMeasureType:
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_UnitOfMeasureType_DisplayName");
						break;
					case Permission.PermissionObjectType.AdvanceReport:
						// AdvanceReport reuses the generic Report display-name key instead of a
						// key of its own.
						objectTypeName = StaticProxy.Local.GetString("Admin", "UserPermissions_Report_DisplayName");
						break;
				}
				// Builds three parts: the administration tab name, the object-type name, and the
				// localized operation. For example, a Role permission with Edit that reaches this
				// branch becomes "<administration tab> - <role name> - <localized Edit>".
				if (objectTypeName != null)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabAdministration_DisplayName")} - {objectTypeName} - {currentUserPermission.Operation.ToLocalizedString()}";
			}
			else if (currentUserPermission.Operation == Permission.PermissionOperation.UseFreeText)
			{
				// Free-text permissions get a label only for Supplier, Item and DeliveryLocation,
				// each under the data-entry tab. Any other object type with UseFreeText leaves the
				// label empty. Access type plays no part here.
				if (currentUserPermission.ObjectType == Permission.PermissionObjectType.Supplier)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabDataEntry_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_SupplierOrderManagerFreeText_DisplayName")}";
				else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.Item)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabDataEntry_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemOrderManagerFreeText_DisplayName")}";
				else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.DeliveryLocation)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabDataEntry_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_DeliveryLocationOrderManagerFreeText_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.PurchaseOrderInstance && ModuleManager.IsVelneNixVisible)
			{
				// The purchase-order branches apply only while IsVelneNixVisible is true. If the
				// module is hidden, the condition fails and the chain moves on, but no later
				// branch names this type, so the label ends up empty.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					// In most operation blocks, Own and All append a scope text to the tab name,
					// while SpecificSubset shows the tab name alone. Any other access type, such
					// as Any, leaves the label empty.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Add)
				{
					// Creation is scoped by department rather than by order. Own maps to the
					// own-department text and All to the all-departments text.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnDepartment_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllDepartment_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCreate_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Edit)
				{
					// Editing uses the same own/all purchase-order wording as viewing, but under
					// the order-edit tab.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderEdit_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Cancel)
				{
					// Cancelling follows the view and edit pattern with the order-cancel tab.
					// SpecificSubset again gives the bare tab name.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCancel_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCancel_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderCancel_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
				{
					// Approval is labelled only for Own. All and SpecificSubset approval
					// permissions on purchase orders produce an empty string.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_PurchaseOrderApprove_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Complete)
				{
					// Complete maps to the invoicing-completion tab, with the same own/all
					// purchase-order scope text used for viewing.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabCompleteInvoicing_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabCompleteInvoicing_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabCompleteInvoicing_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.InvoiceInstance && ModuleManager.IsVelneNixVisible)
			{
				// Invoice viewing uses the generic Own and All resource keys rather than the
				// purchase-order-specific ones.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Own_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_All_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Edit)
				{
					// Invoice editing is shown under the administrate tab. Own is described in
					// terms of orders the user has approved, and All uses the all-orders text.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceAdministrate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_POsTheyHaveApproved_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceAdministrate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPOS_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceAdministrate_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
				{
					// Invoice approval uses its own approved-order key for Own and shares the
					// all-orders key with editing for All. SpecificSubset shows only the tab.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_POTheyHaveApproved_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPOS_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabInvoiceApprove_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.PurchaseGoodsReceived && ModuleManager.IsVelneNixVisible)
			{
				// Goods-received permissions are labelled only for View. Every other operation on
				// this type returns an empty string.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabGoodsReceived_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabGoodsReceived_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllPO_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabGoodsReceived_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.PurchaseItemWithMaterialTag && ModuleManager.IsVelneNixVisible)
			{
				// Restricted-material tag permissions ignore access type completely. View and
				// Approve each build a three-part label ending in the Restricted text, and other
				// operations give an empty string.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.PurchaseItemWithCapitalTag && ModuleManager.IsVelneNixVisible)
			{
				// The capital-tag labels mirror the restricted-material ones, but end with the
				// Capital text.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabOrderApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.StockRequisitionInstance && ModuleManager.IsStockRoomVisible)
			{
				// Stock-requisition branches require IsStockRoomVisible, and their wording
				// parallels the purchase-order blocks, using requisition tabs and own/all
				// stock-requisition texts.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Add)
				{
					// For requisition creation, Own is scoped to the user (OwnUser key) while All
					// is scoped to all departments. This differs from purchase-order creation,
					// where Own is department-based.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnUser_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllDepartment_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCreate_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Edit)
				{
					// Requisition editing uses the own/all stock-requisition texts under the edit
					// tab.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionEdit_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Cancel)
				{
					// Requisition cancelling follows the same own/all/subset pattern under the
					// cancel tab.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCancel_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCancel_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllSR_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionCancel_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
				{
					// As with purchase orders, requisition approval is labelled only for Own.
					// Other access types give an empty string.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_StockRequisitionApprove_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.StockItemWithMaterialTag && ModuleManager.IsStockRoomVisible)
			{
				// Restricted-material tags on stock items are labelled for View and Approve under
				// the requisition tabs, whatever the access type.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.StockItemWithCapitalTag && ModuleManager.IsStockRoomVisible)
			{
				// Capital tags on stock items mirror the restricted-material case, ending with the
				// Capital text.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabRequisitionApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.StockInstance && ModuleManager.IsStockRoomVisible)
			{
				// Stock-instance permissions need IsStockRoomVisible. View uses the own/all stock
				// texts under the stock-view tab.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnStock_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllStock_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Edit)
				{
					// Stock editing has the same shape as viewing, under the stock-edit tab.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnStock_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllStock_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockEdit_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Manage)
				{
					// Manage has no Own case. Only All and SpecificSubset produce a label, so an
					// Own manage permission returns an empty string.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockManage_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllStock_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabStockManage_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetAssignmentInstance && ModuleManager.IsFleetManagerVisible)
			{
				// Fleet-assignment permissions need IsFleetManagerVisible. View uses the own/all
				// assignment texts.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnAA_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllAA_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Add)
				{
					// Fleet-assignment creation is scoped by department, like purchase-order
					// creation.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnDepartment_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentCreate_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllDepartment_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentCreate_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
				{
					// Fleet-assignment approval, like the other approval blocks, is labelled only
					// for Own.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_FleetAssignmentApprove_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetItemWithMaterialTag && ModuleManager.IsFleetManagerVisible)
			{
				// Restricted-material tags on fleet items are labelled for View and Approve under
				// the fleet-assignment tabs, regardless of access type.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Restricted_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetItemWithCapitalTag && ModuleManager.IsFleetManagerVisible)
			{
				// Capital tags on fleet items follow the same pattern, ending with the Capital
				// text.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Approve)
					permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAssignmentApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_ItemTagsApprove_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Capital_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetItemInstance && ModuleManager.IsFleetManagerVisible)
			{
				// Fleet-item permissions cover View, Edit and Add, each with the own/all fleet
				// texts. Other operations give an empty string.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetView_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Edit)
				{
					// Editing fleet items uses the fleet-edit tab with the same scope texts as
					// viewing.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetEdit_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetEdit_DisplayName")}";
				}
				else if (currentUserPermission.Operation == Permission.PermissionOperation.Add)
				{
					// Adding fleet items uses the fleet-add tab. Unlike the order and assignment
					// creation blocks, it keeps the own/all fleet wording rather than department
					// wording.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Own)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAdd_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_OwnFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.All)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAdd_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_AllFleet_DisplayName")}";
					else if (currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetAdd_DisplayName")}";
				}
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetItemFinancialDetails && ModuleManager.IsFleetManagerVisible)
			{
				// Financial details are labelled only for View with access type Any. No other
				// branch in this method checks for Any.
				if (currentUserPermission.Operation == Permission.PermissionOperation.View)
				{
					// Builds a three-part label: the fleet-view tab, the financial-details name,
					// and its view text.
					if (currentUserPermission.AccessType == Permission.PermissionAccessType.Any)
						permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetView_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_FleetItemFinancialDetails_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_FleetItemFinancialDetailsView_DisplayName")}";
				}
			}
			else if ((ModuleManager.IsFleetManagerVisible && (currentUserPermission.ObjectType == Permission.PermissionObjectType.ImportFleetManagerVehicle || currentUserPermission.ObjectType == Permission.PermissionObjectType.ImportFleetManagerFuelCost)) && (currentUserPermission.Operation == Permission.PermissionOperation.Add || currentUserPermission.Operation == Permission.PermissionOperation.Edit || currentUserPermission.Operation == Permission.PermissionOperation.View || currentUserPermission.Operation == Permission.PermissionOperation.Approve))
			{
				// The two fleet import types accept the same four operations as the administration
				// branch. The middle part comes from ToLocalizedString on the object type instead
				// of a resource key chosen here. An import type with any other operation falls
				// through and ends up empty.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetImport_DisplayName")} - {currentUserPermission.ObjectType.ToLocalizedString()} - {currentUserPermission.Operation.ToLocalizedString()}";
			}
			else if (ModuleManager.IsFleetManagerVisible && (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetCustomReportNonDAS || currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetCustomReportEPAct || currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetCustomReportEIA886))
			{
				// Custom fleet reports are labelled for every operation, since this condition does
				// not test the operation at all. The report type and the operation are both
				// localized through ToLocalizedString.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabFleetCustomReport_DisplayName")} - {currentUserPermission.ObjectType.ToLocalizedString()} - {currentUserPermission.Operation.ToLocalizedString()}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.VelneNixApplication && currentUserPermission.Operation == Permission.PermissionOperation.Edit && ModuleManager.IsVelneNixVisible)
			{
				// Application administration is labelled only for Edit on the purchasing
				// application, and only while IsVelneNixVisible is true.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_AdministerApplications_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_Purchasing_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.StockRoomApplication && currentUserPermission.Operation == Permission.PermissionOperation.Edit && ModuleManager.IsStockRoomVisible)
			{
				// The stock-room application gets the same Edit-only administration label, gated
				// by IsStockRoomVisible.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_AdministerApplications_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_StockRoom_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.FleetManagerApplication && currentUserPermission.Operation == Permission.PermissionOperation.Edit && ModuleManager.IsFleetManagerVisible)
			{
				// The fleet-manager application follows the same Edit-only rule, gated by
				// IsFleetManagerVisible.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_AdministerApplications_DisplayName")} - {StaticProxy.Local.GetString("Admin", "UserPermissions_FleetManager_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.SpecialPermissionLocation && currentUserPermission.Operation == Permission.PermissionOperation.View && currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
			{
				// Labelled only for View with SpecificSubset. Because of the early return, this
				// label appears only when ignoreSpecificSubsetPermission is false.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabSpecialPermissionLocations_DisplayName")}";
			}
			else if (currentUserPermission.ObjectType == Permission.PermissionObjectType.ItemWithCategory && currentUserPermission.Operation == Permission.PermissionOperation.View && currentUserPermission.AccessType == Permission.PermissionAccessType.SpecificSubset)
			{
				// Category-restricted item viewing has the same View-plus-SpecificSubset
				// requirement, so it too is visible only when the ignore flag is false.
				permissionName = $"{StaticProxy.Local.GetString("Admin", "UserPermissions_TabCategories_DisplayName")}";
			}

			// The result is never null. Every path returns either string.Empty or an interpolated
			// string, and an interpolated string is non-null even if a lookup inside it returns
			// null.
			return permissionName;
		}

		#endregion

		#endregion
	}
}
