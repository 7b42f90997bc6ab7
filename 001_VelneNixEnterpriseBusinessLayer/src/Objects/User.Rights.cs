namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System.Linq;
    using PermissionObjectType = Permission.PermissionObjectType;
    using PermissionOperation = Permission.PermissionOperation;
    using PermissionAccessType = Permission.PermissionAccessType;

    /// <summary>
    /// The rights the service layer reads on a user, each derived from the user's permission rows
    /// like the computed properties beside them: a system user passes every check, others need
    /// the operation on the object type (Any takes a grant of any reach).
    /// </summary>
    public partial class User
    {
        #region Fleet and imports

        public bool HasAnyFleetAddRights => IsSystem || HasAddPermission(PermissionObjectType.FleetItemInstance);

        public bool HasAnyFleetEditRights => IsSystem || HasEditPermission(PermissionObjectType.FleetItemInstance);

        public bool HasAnyFleetViewRights => IsSystem || HasViewPermission(PermissionObjectType.FleetItemInstance);

        public bool HasViewPermissionForFleetItemFinancialDetails => IsSystem || HasViewPermission(PermissionObjectType.FleetItemFinancialDetails);

        public bool HasViewPermissionForImportFleetManagerFuelCost => IsSystem || HasViewPermission(PermissionObjectType.ImportFleetManagerFuelCost);

        public bool HasAddPermissionForImportFleetManagerFuelCost => IsSystem || HasAddPermission(PermissionObjectType.ImportFleetManagerFuelCost);

        public bool HasEditPermissionForImportFleetManagerFuelCost => IsSystem || HasEditPermission(PermissionObjectType.ImportFleetManagerFuelCost);

        public bool HasDeletePermissionForImportFleetManagerFuelCost => IsSystem || HasDeletePermission(PermissionObjectType.ImportFleetManagerFuelCost);

        public bool HasApprovePermissionForImportFleetManagerFuelCost => IsSystem || HasApprovePermission(PermissionObjectType.ImportFleetManagerFuelCost);

        public bool HasViewPermissionForImportFleetManagerVehicle => IsSystem || HasViewPermission(PermissionObjectType.ImportFleetManagerVehicle);

        public bool HasAddPermissionForImportFleetManagerVehicle => IsSystem || HasAddPermission(PermissionObjectType.ImportFleetManagerVehicle);

        public bool HasEditPermissionForImportFleetManagerVehicle => IsSystem || HasEditPermission(PermissionObjectType.ImportFleetManagerVehicle);

        public bool HasApprovePermissionForImportFleetManagerVehicle => IsSystem || HasApprovePermission(PermissionObjectType.ImportFleetManagerVehicle);

        /// <summary>
        /// Any permission on either fleet import.
        /// </summary>
        public bool HasFleetImportPermissions
            => HasAnyPermissionOn(PermissionObjectType.ImportFleetManagerVehicle, PermissionObjectType.ImportFleetManagerFuelCost);

        #endregion

        #region Applications

        /// <summary>
        /// Any permission on stock requisitions or stock.
        /// </summary>
        public bool HasStockRoomPermissions
            => HasAnyPermissionOn(PermissionObjectType.StockRequisitionInstance, PermissionObjectType.StockInstance);

        public bool HasAssetManagerPermissions => HasAnyPermissionOn(PermissionObjectType.AM);

        public bool HasFleetManagerPermissions => HasAnyPermissionOn(PermissionObjectType.FM);

        /// <summary>
        /// Administering an application or module is the Edit operation on it.
        /// </summary>
        public bool HasAdministerVelneNixRights => IsSystem || HasEditPermission(PermissionObjectType.VelneNixApplication);

        public bool HasAdministerStockRoomRights => IsSystem || HasEditPermission(PermissionObjectType.StockRoomApplication);

        public bool HasAdministerAssetManagerRights => IsSystem || HasEditPermission(PermissionObjectType.AssetManagerApplication);

        public bool HasAdministerFleetManagerRights => IsSystem || HasEditPermission(PermissionObjectType.FleetManagerApplication);

        public bool HasAdministerStockRoomStockAndOrderingRights => IsSystem || HasEditPermission(PermissionObjectType.StockRoomStockAndOrderingModule);

        public bool HasAdministerStockRoomWarehousingRights => IsSystem || HasEditPermission(PermissionObjectType.StockRoomWarehousingModule);

        public bool HasAddPermissionForAdvanceReport => IsSystem || HasAddPermission(PermissionObjectType.AdvanceReport);

        public bool HasEditPermissionForAdvanceReport => IsSystem || HasEditPermission(PermissionObjectType.AdvanceReport);

        public bool HasViewPermissionForAdvanceReport => IsSystem || HasViewPermission(PermissionObjectType.AdvanceReport);

        #endregion

        #region Orders and departments

        /// <summary>
        /// Rights over orders of a listed subset of departments (ordering on behalf is Add).
        /// </summary>
        public bool HasSpecificDepartmentEditPurchaseOrderRights
            => IsSystem || HasEditPermission(PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset);

        public bool HasSpecificDepartmentViewPurchaseOrderRights
            => IsSystem || HasViewPermission(PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset);

        public bool HasSpecificDepartmentOnBehalfPurchaseOrderRights
            => IsSystem || HasAddPermission(PermissionObjectType.PurchaseOrderInstance, PermissionAccessType.SpecificSubset);

        /// <summary>
        /// Completing the invoicing of orders is the Complete operation on orders.
        /// </summary>
        public bool HasAnyCompleteInvoicingPermission
            => IsSystem || GetUserPermissionByPermission(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance) != null;

        public bool HasCompleteInvoicingPermission(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Complete, PermissionObjectType.PurchaseOrderInstance, departmentId);

        /// <summary>
        /// Requisitioning or assigning on behalf of a department is the Add operation.
        /// </summary>
        public bool CanRequisitionOnBehalfByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Add, PermissionObjectType.StockRequisitionInstance, departmentId);

        public bool CanRequisitionViewByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.View, PermissionObjectType.StockRequisitionInstance, departmentId);

        public bool CanAssetAssignOnBehalfByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Add, PermissionObjectType.AssetAssignmentInstance, departmentId);

        public bool CanFleetAssignOnBehalfByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Add, PermissionObjectType.FleetAssignmentInstance, departmentId);

        public bool CanFleetItemEditByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.Edit, PermissionObjectType.FleetItemInstance, departmentId);

        public bool CanFleetItemViewByDepartment(int departmentId)
            => HasPermissionByDepartment(PermissionOperation.View, PermissionObjectType.FleetItemInstance, departmentId);

        #endregion

        /// <summary>
        /// Whether the user is a system user or holds any permission, of any operation and reach,
        /// on one of the object types.
        /// </summary>
        private bool HasAnyPermissionOn(params PermissionObjectType[] objectTypes)
            => IsSystem || (UserPermissions != null && UserPermissions.Any(item => objectTypes.Contains(item.ObjectType)));
    }
}
