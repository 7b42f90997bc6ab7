using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
using StockEntity = VelneNix.Enterprise.BusinessLayer.Objects.Stock;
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
        /// The host's settings as FleetData sets them (mail to the pickup folder Host's Mail reads,
        /// the module settings as shipped), and a documents' root folder unless another test set one.
        /// </summary>
        static StockWorld()
        {
            FleetData.ActAs(FleetData.Admin);
            // The documents' folders (an approved revision takes over its parent's documents).
            var paths = Path.Combine(SharedSettings.ClientFolder, "Path.config");
            if (!File.Exists(paths))
            {
                File.WriteAllText(paths, "<Path><Folders><Folder Name=\"RootPath\" Path=\"" + Path.Combine(SharedSettings.Root, "files") + "\" /></Folders></Path>");
                ShPathSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            }
        }

        /// <summary>
        /// Stock requisitions carry user-defined fields (some kinds save theirs unchecked): their
        /// container stays in Attribute.config, which other tests write too.
        /// </summary>
        private static void KeepRequisitionFields()
        {
            if (StaticProxy.AttributeManager?.CacheProvider == null)
                StaticProxy.AttributeManager = new DefaultAttributeManager(new DefaultMemoryCacheProvider(), null, new DefaultAttributeContainerManager());
            var path = Path.Combine(SharedSettings.ApplicationFolder, "Attribute.config");
            var document = File.Exists(path) ? XDocument.Load(path) : XDocument.Parse("<Attributes><AttributeContainers><Definitions /></AttributeContainers></Attributes>");
            var definitions = document.Root.Element("AttributeContainers").Element("Definitions");
            if (definitions.Elements("Definition").Any(d => (string)d.Element("Type") == typeof(StockRequisition).FullName))
                return;
            definitions.Add(new XElement("Definition", new XAttribute("Name", "StockRequisition"), new XAttribute("Active", "true"), new XElement("Type", typeof(StockRequisition).FullName)));
            document.Save(path);
            ShAttributeSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
        }

        public readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly DeliveryLocation Location, Yard;
        public readonly Department Department;
        public readonly User Requester, Approver;
        public readonly UnitOfMeasure Unit;
        public readonly Item Bolts, Nuts;
        public readonly StockRequisitionReason Reason;

        public StockWorld()
        {
            FleetData.ActAs(FleetData.Admin);
            KeepRequisitionFields();
            Location = Saved(new DeliveryLocation { Name = "Store " + Tag, Code = "S" + Tag, IsActive = true, IsStorageLocation = true });
            Yard = Saved(new DeliveryLocation { Name = "Yard " + Tag, Code = "Y" + Tag, IsActive = true, IsStorageLocation = true });
            Department = Saved(new Department { Name = "Dept " + Tag, Code = "D" + Tag, LocationId = Location.Id, IsActive = true });
            Requester = Granted(FleetData.NewUser("Rob", departmentId: Department.Id), Operation.Add, Operation.View, Operation.Cancel, Operation.Edit);
            Approver = Granted(FleetData.NewUser("Ann", departmentId: Department.Id), Operation.Edit, Operation.View, Operation.Approve);
            Unit = Saved(new UnitOfMeasure { Name = "Each " + Tag, Symbol = "ea", RateOfConversion = 1, IsActive = true, IsBaseUnitOfMeasure = true });
            Bolts = Saved(new Item { Name = "Bolt " + Tag, Code = "B" + Tag, IsActive = true, IsStockable = true, BaseUnitOfMeasureId = Unit.Id });
            Nuts = Saved(new Item { Name = "Nut " + Tag, Code = "N" + Tag, IsActive = true, IsStockable = true, BaseUnitOfMeasureId = Unit.Id });
            Reason = Saved(new StockRequisitionReason { Name = "Needed " + Tag, Type = StockRequisition.StockRequisitionType.Personal });
            // Shared by all companies (the oldest fixture's number all requisitions), made as an administrator makes them; a prefix
            // and suffix number one scheme only, so the tag goes in the suffix.
            foreach (var (type, prefix) in new[] { (SlNumberScheme.SchemeType.StockRequisition, "SR-"), (SlNumberScheme.SchemeType.SRGroup, "SG-") })
                Assert.Equal(SlNumberScheme.ValidationResult.Success, new SlNumberScheme { Type = type, Prefix = prefix, Suffix = "-" + Tag, Padding = 5, StartValue = 1, IsActive = true }.Create(out _));
            FleetData.NewRule(ApprovalRule.Application.StockRoom, ApprovalRule.ApprovalRuleObject.StockRequisition, Department.Id, Approver);
        }

        /// <summary>
        /// A requisition of the type from the store for the department, as its form fills it.
        /// </summary>
        public SlStockRequisition New(SlStockRequisition.StockRequisitionType type, params (Item item, decimal quantity)[] lines)
        {
            var requisition = new SlStockRequisition(type)
            {
                Type = type, RequestedById = Requester.Id, DepartmentId = Department.Id, SupplyLocationId = Location.Id,
                DeliveryLocationId = Yard.Id, DeliveryDate = DateTime.UtcNow.AddDays(3), ReasonId = Reason.Id,
            };
            foreach (var (item, quantity) in lines)
                requisition.AddRequisitionItem(Line(item, quantity));
            return requisition;
        }

        /// <summary>
        /// Saves the requisition as the user, failing with the messages and what was logged.
        /// </summary>
        public SlStockRequisition Saved(User user, SlStockRequisition requisition)
        {
            FleetData.ActAs(user);
            Assert.True(requisition.Save(out var messages), Report(messages));
            return requisition;
        }

        /// <summary>
        /// The requisition loaded afresh, as the user, through its kind's class.
        /// </summary>
        public SlStockRequisition Load(User user, int id)
        {
            FleetData.ActAs(user);
            var requisition = new SlStockRequisition(id);
            Assert.True(requisition.Load());
            return requisition;
        }

        /// <summary>
        /// The quantities of the items held in the stock of a location, a department or a user:
        /// actual, asked for by it and asked of it.
        /// </summary>
        public Dictionary<int, (decimal Actual, decimal RequestedBy, decimal RequestedFrom)> Holding(StockEntity.Filter owner, int ownerId)
        {
            var stock = new StockEntity(owner, ownerId);
            var items = new StockItemCollection(StockItemCollection.Filter.ByStock, stock.Load() ? stock.Id : -1);
            items.Load();
            return items.ToDictionary(i => i.ItemId, i => (i.ActualQuantity, i.RequestedByBaseUOMQuantity, i.RequestedFromBaseUOMQuantity));
        }

        /// <summary>
        /// Goods taken into the store and approved: 40 bolts and 60 nuts in a batch each.
        /// </summary>
        public void Intake()
        {
            var intake = New(SlStockRequisition.StockRequisitionType.GoodsIntake, (Bolts, 40), (Nuts, 60));
            intake.DeliveryLocationId = Location.Id;
            Saved(Requester, intake);
            Assert.Equal(SlStockRequisition.ApproveValidationResult.Authorize, Load(Approver, intake.Id).Approve(out _));
        }

        /// <summary>
        /// The batch of the item in the store, as the form picks it (qvStockItemDistribution).
        /// </summary>
        public SlQvStockItemDistribution Batch(Item item) =>
            SlQvStockItemDistributionCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10 },
                SlQvStockItemDistributionCollection.Filter.ByItemLocationAndAccount, Requester.Id, item.Id, Location.Id, null, null).Single();

        /// <summary>
        /// Items a user or a department holds in its own stock, in a batch of their own (as a
        /// shipment it received leaves them).
        /// </summary>
        public StockItemDistribution Holds(StockEntity.Filter owner, int ownerId, Item item, decimal quantity)
        {
            FleetData.ActAs(FleetData.Admin);
            var messages = new List<string>();
            var stock = StockEntity.EnsureStock(owner, ownerId, ref messages);
            var stockItem = Saved(new StockItem { StockId = stock.Id, ItemId = item.Id, ActualQuantity = quantity });
            var batch = Saved(new StockItemBatch { Quantity = quantity, UnitOfMeasureId = Unit.Id, ReceivedDate = DateTime.UtcNow });
            return Saved(new StockItemDistribution { StockItemId = stockItem.Id, Quantity = quantity, BaseUOMQuantity = quantity, StockItemBatchId = batch.Id });
        }

        /// <summary>
        /// A line taking its quantity out of the stock item distribution given.
        /// </summary>
        public static void TakenFrom(SlStockRequisition requisition, int batchId, int? sectionId)
        {
            requisition.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(new SlStockRequisitionItemDistribution
            {
                LocationSectionId = sectionId,
                StockItemDistribution = new SlStockItemStockRequisitionItemDistribution { StockItemDistributionId = batchId },
            });
        }

        public string Report(System.Collections.Generic.List<string> messages) =>
            string.Join(" | ", messages ?? new System.Collections.Generic.List<string>()) + Environment.NewLine + Host.Log.Take();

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
