using System;
using System.IO;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;

namespace VelneNix.Tests.Stock
{
    /// <summary>
    /// The rows stock requisitions need, made through the entities' own saves with names of their
    /// own (the jobs commit transactions of their own, so nothing is rolled back): a storage
    /// location with its department, a requester and an approver in it, two items with a unit, a
    /// reason, the number schemes and a one-step approval rule of the stock room.
    /// </summary>
    internal sealed class StockWorld
    {
        /// <summary>
        /// The host's settings as FleetData sets them (mail to NotifyHost's pickup folder, the
        /// module settings as shipped), and no user-defined fields unless another test set some.
        /// </summary>
        static StockWorld()
        {
            FleetData.ActAs(FleetData.Admin);
            var attributes = Path.Combine(SharedSettings.ApplicationFolder, "Attribute.config");
            if (!File.Exists(attributes))
                File.WriteAllText(attributes, "<Attributes><AttributeContainers><Definitions /></AttributeContainers></Attributes>");
            StaticProxy.AttributeManager = StaticProxy.AttributeManager ?? new DefaultAttributeManager(null, null, new DefaultAttributeContainerManager());
        }

        public readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly DeliveryLocation Location;
        public readonly Department Department;
        public readonly User Requester, Approver;
        public readonly UnitOfMeasure Unit;
        public readonly Item Bolts, Nuts;
        public readonly StockRequisitionReason Reason;

        public StockWorld()
        {
            FleetData.ActAs(FleetData.Admin);
            Location = Saved(new DeliveryLocation { Name = "Store " + Tag, Code = "S" + Tag, IsActive = true, IsStorageLocation = true });
            Department = Saved(new Department { Name = "Dept " + Tag, Code = "D" + Tag, LocationId = Location.Id, IsActive = true });
            Requester = Granted(FleetData.NewUser("Rob", departmentId: Department.Id), Operation.Add, Operation.View);
            Approver = Granted(FleetData.NewUser("Ann", departmentId: Department.Id), Operation.Edit, Operation.View, Operation.Approve);
            Unit = Saved(new UnitOfMeasure { Name = "Each " + Tag, Symbol = "ea", RateOfConversion = 1, IsActive = true, IsBaseUnitOfMeasure = true });
            Bolts = Saved(new Item { Name = "Bolt " + Tag, Code = "B" + Tag, IsActive = true, IsStockable = true, BaseUnitOfMeasureId = Unit.Id });
            Nuts = Saved(new Item { Name = "Nut " + Tag, Code = "N" + Tag, IsActive = true, IsStockable = true, BaseUnitOfMeasureId = Unit.Id });
            Reason = Saved(new StockRequisitionReason { Name = "Needed " + Tag, Type = StockRequisition.StockRequisitionType.Personal });
            foreach (var type in new[] { NumberScheme.SchemeType.StockRequisition, NumberScheme.SchemeType.SRGroup })
                Saved(new NumberScheme { Type = type, TableName = "stockroom.StockRequisition", Prefix = "SR-", Padding = 5, StartValue = 1, IsActive = true });
            FleetData.NewRule(ApprovalRule.Application.StockRoom, ApprovalRule.ApprovalRuleObject.StockRequisition, Department.Id, Approver);
        }

        public SlStockRequisitionItem Line(Item item, decimal quantity) =>
            new SlStockRequisitionItem { ItemId = item.Id, Name = item.Name, Quantity = quantity, UnitOfMeasureId = Unit.Id, UnitOfMeasure = Unit.Symbol };

        /// <summary>
        /// The user with the stock requisition rights a sign-in loads, for all requisitions.
        /// </summary>
        private static User Granted(User user, params Operation[] operations)
        {
            user.UserPermissions = new UserPermissionCollection();
            foreach (var operation in operations)
                user.UserPermissions.Add(new UserPermission { Id = user.UserPermissions.Count + 1, Operation = operation, ObjectType = Permission.PermissionObjectType.StockRequisitionInstance, AccessType = Permission.PermissionAccessType.All });
            return user;
        }

        private static T Saved<T>(T entity) where T : PersistentEntity
        {
            Assert.True(entity.Save(), typeof(T).Name + " not saved");
            return entity;
        }
    }
}
