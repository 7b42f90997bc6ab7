/*
 * Checks, in memory and without the database, which departments a user's permission rows reach.
 * Access All reaches any department, Own reaches only the user's DepartmentId, and SpecificSubset
 * reaches only the departments listed for that permission's Id. A system user passes the checks
 * without any rows.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using Xunit;
using Access = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionAccessType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;

namespace VelneNix.Tests.Enterprise
{
    /// <summary>
    /// What a user's permissions reach, held in memory: orders of all departments, of the user's
    /// own, or of a listed subset.
    /// </summary>
    public class PermissionTests
    {
        /// <summary>
        /// Builds an unsaved permission row. The Id is what UserPermissionDepartment rows refer to.
        /// </summary>
        private static UserPermission Grant(int id, Operation operation, ObjectType objectType, Access access)
            => new UserPermission { Id = id, Operation = operation, ObjectType = objectType, AccessType = access };

        [Fact]
        public void OrderPermissionsReachAllOwnOrListedDepartments()
        {
            // The user belongs to department 5. Department 6 is listed for permission 2 and
            // department 7 for permission 1.
            var user = new User
            {
                DepartmentId = 5,
                UserPermissions = new UserPermissionCollection
                {
                    Grant(1, Operation.View, ObjectType.PurchaseOrderInstance, Access.Own),
                    Grant(2, Operation.Add, ObjectType.PurchaseOrderInstance, Access.SpecificSubset),
                    Grant(3, Operation.Add, ObjectType.PurchaseGoodsReceived, Access.All),
                    Grant(4, Operation.Edit, ObjectType.Supplier, Access.All),
                },
                UserPermissionDepartments = new UserPermissionDepartmentCollection
                {
                    new UserPermissionDepartment { UserPermissionId = 2, DepartmentId = 6 },
                    new UserPermissionDepartment { UserPermissionId = 1, DepartmentId = 7 },
                },
            };

            // View with Own access reaches only the own department 5. Department 7 is listed for
            // permission 1, but Own access ignores the list. Department 6 is listed only for the
            // Add row.
            Assert.Equal((true, false, false), (user.CanOrderViewByDepartment(5), user.CanOrderViewByDepartment(6), user.CanOrderViewByDepartment(7)));
            // Ordering on behalf follows the Add row with SpecificSubset access. It reaches listed
            // department 6 but not the own department 5, and not department 7, which is listed for
            // another permission.
            Assert.Equal((false, true, false), (user.CanOrderOnBehalfByDepartment(5), user.CanOrderOnBehalfByDepartment(6), user.CanOrderOnBehalfByDepartment(7)));
            // All access on goods received reaches any department, here 8, which appears nowhere
            // else.
            Assert.True(user.CanReceiveOrderByDepartment(8));
            // Archiving is granted with Edit.
            Assert.Equal((true, false), (user.HasDeletePermission(ObjectType.Supplier), user.HasDeletePermission(ObjectType.PurchaseGoodsReceived)));

            user.IsSystem = true;
            // As a system user, the view check passes for department 7, which Own access refused.
            Assert.True(user.CanOrderViewByDepartment(7));
        }

        [Fact]
        public void RightsTheServiceLayerReadsFollowThePermissionRows()
        {
            var user = new User
            {
                DepartmentId = 5,
                UserPermissions = new UserPermissionCollection
                {
                    Grant(1, Operation.Add, ObjectType.StockRequisitionInstance, Access.Own),
                    Grant(2, Operation.Complete, ObjectType.PurchaseOrderInstance, Access.SpecificSubset),
                    Grant(3, Operation.Edit, ObjectType.FleetManagerApplication, Access.All),
                    Grant(4, Operation.View, ObjectType.FleetItemInstance, Access.All),
                },
                UserPermissionDepartments = new UserPermissionDepartmentCollection
                {
                    new UserPermissionDepartment { UserPermissionId = 2, DepartmentId = 6 },
                },
            };

            // The requisition Add row with Own access reaches department 5 but not 6. With no View
            // row, viewing is refused even for the own department.
            Assert.Equal((true, false, false), (user.CanRequisitionOnBehalfByDepartment(5), user.CanRequisitionOnBehalfByDepartment(6), user.CanRequisitionViewByDepartment(5)));
            // Complete on purchase orders with SpecificSubset access gives invoicing completion
            // only for listed department 6. Because one such row exists,
            // HasAnyCompleteInvoicingPermission is true.
            Assert.Equal((false, true, true), (user.HasCompleteInvoicingPermission(5), user.HasCompleteInvoicingPermission(6), user.HasAnyCompleteInvoicingPermission));
            // View with All access on fleet items reaches department 9 without a department row,
            // but gives no edit right.
            Assert.Equal((true, false), (user.CanFleetItemViewByDepartment(9), user.CanFleetItemEditByDepartment(9)));
            Assert.Equal((true, false, false), (user.HasStockRoomPermissions, user.HasFleetManagerPermissions, user.HasFleetImportPermissions));
            Assert.Equal((true, false), (user.HasAdministerFleetManagerRights, user.HasAdministerStockRoomRights));
            // There is no Add row with SpecificSubset access on purchase orders (row 2 is
            // Complete), so the specific-department on-behalf right is false.
            Assert.Equal((true, false), (user.HasAnyFleetViewRights, user.HasSpecificDepartmentOnBehalfPurchaseOrderRights));

            user.IsSystem = true;
            // With IsSystem set, import and edit pass with no row that grants them.
            Assert.True(user.HasFleetImportPermissions && user.CanFleetItemEditByDepartment(9));
        }
    }
}
