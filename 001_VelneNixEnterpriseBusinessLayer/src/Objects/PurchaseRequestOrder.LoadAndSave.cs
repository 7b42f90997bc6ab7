/*
 * Loads, prepares and first-saves a purchase request order. `Load` picks a primary-key load or a
 * named query built from a filter and positional arguments. The create and update hooks copy
 * currency, VAT and term data onto the order's own fields before it is written. `Save` sends
 * existing records to `Update`. For a new record it writes the order, its audit entries, items,
 * attribute values, works-order links and punch-out references inside one transaction context,
 * then copies files from a temporary directory once the commit is done.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
    {
        /// <summary>
        /// Looks up a module by name in the configured module visibility list. Returns false when
        /// no module has that name; otherwise returns the `Visible` flag of the first match, so
        /// with duplicate names only the first one counts.
        /// </summary>
        private bool IsModuleVisible(string moduleName)
        {
            IEnumerable<bool> source = from moduleItem in (IEnumerable<ShModule>)ShConfigurationManager.Instance.Modules.ModuleVisibility
                                       where moduleItem.Name == moduleName
                                       select moduleItem.Visible;
            // The `Count` check guards `First`, which would throw on an empty sequence; the query
            // is enumerated once for each call.
            return source.Count<bool>() > 0 && source.First<bool>();
        }

        /// <summary>
        /// Writes a `NotificationSent` audit entry for this order, stamped with the current user's
        /// id and full name and the current UTC time. The free-text user comment and the system
        /// event message go into separate fields.
        /// </summary>
        public override void ApplyCommentAuditTrail(string userComment, string eventMessage)
        {
            // The `using` block disposes the audit trail object as soon as `Save` returns.
            using (OrderAuditTrail orderAuditTrail = new OrderAuditTrail(this.Id, OrderAuditTrail.OrderEvent.NotificationSent)
            {
                UserId = User.CurrentUser.Id,
                UserName = User.CurrentUser.FullName,
                SystemComment = eventMessage,
                UserComment = userComment,
                EventDate = DateTime.UtcNow
            })
                orderAuditTrail.Save();
        }

        /// <summary>
        /// A nonzero id always wins: the record is loaded by primary key and the filter is ignored.
        /// Otherwise the filter chooses a named query, and the values in `args` are bound to its
        /// parameters by position. Each case needs exactly the stated number of arguments and
        /// throws otherwise.
        /// </summary>
        public override bool Load()
        {
            if (this.id != 0)
                return base.Load();
            switch (this.filter)
            {
                case PurchaseRequestOrder.Filter.ByPurchaseOrderNumber:
                    if (this.args.Length != 1)
                        throw new Exception("Wrong number of parameters!");
                    return this.Load("ByPurchaseOrderNumber", new KeyValuePair<string, object>("PurchaseOrderNumber", this.args[0]));
                case PurchaseRequestOrder.Filter.ByCurrency:
                    if (this.args.Length != 1)
                        throw new Exception("Wrong number of parameters!");
                    return this.Load("ByCurrency", new KeyValuePair<string, object>("OrderCurrencyId", this.args[0]));
                // Argument order matters here: `args[0]` is bound as `OrderGuid` and `args[1]` as
                // `SupplierGuid`. Swapping them would query the wrong columns.
                case PurchaseRequestOrder.Filter.ByOrderGuidAndSupplierGuid:
                    if (this.args.Length != 2)
                        throw new Exception("Wrong number of parameters!");
                    return this.Load("ByOrderGuidAndSupplierGuid", new KeyValuePair<string, object>("OrderGuid", this.args[0]), new KeyValuePair<string, object>("SupplierGuid", this.args[1]));
                case PurchaseRequestOrder.Filter.ByGuid:
                    if (this.args.Length != 1)
                        throw new Exception("Wrong number of parameters!");
                    return this.Load("ByGuid", new KeyValuePair<string, object>("Guid", this.args[0]));
                case PurchaseRequestOrder.Filter.ByGuidAndCompanyGuid:
                    if (this.args.Length != 2)
                        throw new Exception("Wrong number of parameters!");
                    return this.Load("ByGuidAndCompanyGuid", new KeyValuePair<string, object>("Guid", this.args[0]), new KeyValuePair<string, object>("CompanyGuid", this.args[1]));
                // A filter with no case here returns false without querying the database.
                default:
                    return false;
            }
        }

        /// <summary>
        /// After the base update steps, sets `VatStatus` to "VE" and copies data from the base and
        /// order currencies, and the term name when there is one, into the order's own fields. The
        /// steps match `ApplyCreateChanges` one for one, so a change to one of them usually needs
        /// the same change in the other.
        /// </summary>
        protected override void ApplyUpdateChanges()
        {
            base.ApplyUpdateChanges();
            this.VatStatus = "VE";
            // The related currency is loaded first so that its `Name` and `Symbol` are filled
            // before they are copied.
            this.BaseCurrency.Load();
            PurchaseRequestOrder requestOrder1 = this;
            Currency baseCurrency = this.BaseCurrency;
            requestOrder1.baseCurrencyName = baseCurrency != null ? baseCurrency.Name : (string)null;
            PurchaseRequestOrder requestOrder2 = this;
            Currency currency1 = this.BaseCurrency;
            requestOrder2.baseCurrencySymbol = currency1 != null ? currency1.Symbol : (string)null;
            this.OrderCurrency.Load();
            // Builds a '#'-separated text of symbol, name, rate and code, in that order. For
            // example, symbol "€", name "Euro", rate 1.1 and code 978 give "€#Euro#1.1#978". A
            // null part is formatted as empty text, so a missing rate gives "€#Euro##978".
            this.currency = string.Format("{0}#{1}#{2}#{3}", (object)this.OrderCurrency.Symbol, (object)this.OrderCurrency.Name, (object)this.OrderCurrency.Rate, (object)this.OrderCurrency.Code);
            // `Rate.Value` throws `InvalidOperationException` when the rate is null, so the order
            // currency must have a rate at this point.
            this.CurrencyConvRate = this.OrderCurrency.Rate.Value;
            PurchaseRequestOrder requestOrder3 = this;
            Currency orderCurrency1 = this.OrderCurrency;
            requestOrder3.currencySymbol = orderCurrency1 != null ? orderCurrency1.Symbol : (string)null;
            PurchaseRequestOrder requestOrder4 = this;
            Currency orderCurrency2 = this.OrderCurrency;
            // `currencyCode` takes the nullable `Code` as it is. It stays null when either the
            // currency or its code is null.
            int? nullable1;
            if (orderCurrency2 == null)
            {
                nullable1 = new int?();
            }
            else
            {
                int? code = orderCurrency2.Code;
                int? nullable2 = code.HasValue ? new int?(code.GetValueOrDefault()) : new int?();
                int? nullable3 = nullable2;
                nullable1 = nullable3.HasValue ? new int?(nullable3.GetValueOrDefault()) : new int?();
            }
            requestOrder4.currencyCode = nullable1;
            // A `TermId` of 0 means no term is set; the method stops here and leaves `terms`
            // unchanged.
            if (this.TermId == 0)
                return;
            this.Term.Load();
            this.terms = this.Term.Name;
        }

        /// <summary>
        /// Runs the same steps as `ApplyUpdateChanges` when a record is created: base changes
        /// first, then VAT status, the currency fields and the term name.
        /// </summary>
        protected override void ApplyCreateChanges()
        {
            base.ApplyCreateChanges();
            this.VatStatus = "VE";
            this.BaseCurrency.Load();
            PurchaseRequestOrder requestOrder1 = this;
            Currency baseCurrency = this.BaseCurrency;
            requestOrder1.baseCurrencyName = baseCurrency != null ? baseCurrency.Name : (string)null;
            PurchaseRequestOrder requestOrder2 = this;
            Currency currency1 = this.BaseCurrency;
            requestOrder2.baseCurrencySymbol = currency1 != null ? currency1.Symbol : (string)null;
            this.OrderCurrency.Load();
            this.currency = string.Format("{0}#{1}#{2}#{3}", (object)this.OrderCurrency.Symbol, (object)this.OrderCurrency.Name, (object)this.OrderCurrency.Rate, (object)this.OrderCurrency.Code);
            this.CurrencyConvRate = this.OrderCurrency.Rate.Value;
            PurchaseRequestOrder requestOrder3 = this;
            Currency orderCurrency1 = this.OrderCurrency;
            requestOrder3.currencySymbol = orderCurrency1 != null ? orderCurrency1.Symbol : (string)null;
            PurchaseRequestOrder requestOrder4 = this;
            Currency orderCurrency2 = this.OrderCurrency;
            int? nullable1;
            if (orderCurrency2 == null)
            {
                nullable1 = new int?();
            }
            else
            {
                int? code = orderCurrency2.Code;
                int? nullable2 = code.HasValue ? new int?(code.GetValueOrDefault()) : new int?();
                int? nullable3 = nullable2;
                nullable1 = nullable3.HasValue ? new int?(nullable3.GetValueOrDefault()) : new int?();
            }
            requestOrder4.currencyCode = nullable1;
            if (this.TermId == 0)
                return;
            this.Term.Load();
            this.terms = this.Term.Name;
        }

        /// <summary>
        /// Items are loaded only when the collection is empty, so items already in memory,
        /// including unsaved ones, are used as they are. An order that really has no items triggers
        /// a load on every call.
        /// </summary>
        public override string GetEmailBody()
        {
            if (this.OrderItems.Count == 0)
                this.OrderItems.Load();
            return new PurchaseOrderNotificationEmail(this).CreateBody();
        }

        /// <summary>
        /// Returns the outcome and fills `validationMessages` with reasons for the caller.
        /// `tempGuid` names the temporary file location that is copied into the entity's directory
        /// after a successful create. An existing record (`Id` not 0) goes straight to `Update`,
        /// and the message list stays empty.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid tempGuid = default(Guid))
        {
            validationMessages = new List<string>();
            // `flag` records whether the base insert succeeded. It later decides whether files are
            // copied and is the value returned.
            bool flag = false;
            if (this.Id != 0)
                return this.Update();
            // All writes inside this block share one transaction context, so a rollback undoes the
            // order row and everything saved after it.
            using (DatabaseAccessContext accessContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // An empty or null requisition number stops the save before anything is
                    // written. The generator's own messages are left in `validationMessages`.
                    this.requisitionNumber = this.GenerateRequisitionNumber(out validationMessages);
                    if (string.IsNullOrEmpty(this.requisitionNumber))
                        return false;
                    this.Status = PurchaseRequestOrder.PurchaseOrderStatus.PurchaseRequisition;
                    User currentUser = (User)User.CurrentUser;
                    this.requestedFirstName = currentUser.FirstName;
                    this.requestedLastName = currentUser.LastName;
                    this.RequestedById = currentUser.Id;
                    this.requestedEmail = User.CurrentUser.Email;
                    // When `EditParentId` has a value, `requestedDate` keeps the value already on
                    // the object. Account setup and the Created audit entries below are also
                    // skipped in that case.
                    if (!this.EditParentId.HasValue)
                        this.requestedDate = DateTime.UtcNow;
                    // The total and the new `Guid` are set before `base.Save()` so that both are
                    // stored in the inserted row.
                    this.CheckAndUpdateTotal();
                    this.Guid = Guid.NewGuid();
                    flag = base.Save();
                    if (!flag)
                        return false;
                    if (!this.EditParentId.HasValue)
                    {
                        ExPurchaseRequestOrder.SetAccounts(this, currentUser.Id);
                        // A duplicated requisition gets two Created audit entries: first the
                        // duplicate-specific message, which includes the source order's number,
                        // then the standard creation message.
                        if (this.DuplicateOfId.HasValue)
                        {
                            using (OrderAuditTrail orderAuditTrail = new OrderAuditTrail(this.Id, currentUser.Id, currentUser.FullName, (string)null, OrderAuditTrail.OrderEvent.Created, string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_RequisitionCreatedByDuplicate_Message"), (object)this.RequisitionNumber, (object)currentUser.FullName, (object)this.DuplicateOfNumber)))
                                orderAuditTrail.Save();
                        }
                        using (OrderAuditTrail orderAuditTrail = new OrderAuditTrail(this.Id, currentUser.Id, currentUser.FullName, (string)null, OrderAuditTrail.OrderEvent.Created, string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_RequisitionCreated_Message"), (object)this.RequisitionNumber, (object)currentUser.FullName)))
                            orderAuditTrail.Save();
                    }
                    // A punch-out order gets an order-level external reference with an empty
                    // `ExternalRef`. `Create` assigns `validationMessages` through `out`, which
                    // replaces any messages already in the list. On error the transaction is
                    // rolled back and a generic edit error is added.
                    if (this.FromPunchOut)
                    {
                        ExternalReference externalReference = new ExternalReference();
                        externalReference.ExternalRef = "";
                        externalReference.Object = EntityType.PurchaseOrder;
                        externalReference.Integration = ExternalReference.IntegrationType.PunchOut;
                        externalReference.ObjectId = this.Id;
                        if (externalReference.Create(out validationMessages) == ExternalReference.ValidationResult.Error)
                        {
                            accessContext.Transaction.Rollback();
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "PoItem_EditError_Message"));
                            return false;
                        }
                    }
                    // Each item receives the new order's `Id` before it is saved. Its own
                    // generated `Id` is then used as the container for its attribute values and as
                    // the parent for its works-order links.
                    foreach (PurchaseRequestOrderItem orderItem in (DbObjectCollection<PurchaseRequestOrderItem>)this.OrderItems)
                    {
                        orderItem.PurchaseRequestOrderId = this.Id;
                        orderItem.Save();
                        foreach (ShSlAttribute shSlAttribute in (NonDbEntityCollection<ShAttribute>)orderItem.Attributes)
                        {
                            foreach (ShAttributeValue shAttributeValue in shSlAttribute.GetValues(false).Cast<ShAttributeValue>())
                            {
                                shAttributeValue.ContainerId = orderItem.Id;
                                // An `Id` of 0 marks an attribute value that has never been
                                // stored, so it is inserted; any other value is updated.
                                if (shAttributeValue.Id == 0)
                                    ((PersistentEntity)shAttributeValue).Save();
                                else
                                    ((PersistentEntity)shAttributeValue).Update();
                            }
                        }
                        // Works-order links are stored only while the "Requesting" module is
                        // visible; otherwise each item's links are skipped.
                        if (this.IsModuleVisible("Requesting"))
                        {
                            foreach (PurchaseRequestOrderItemWorksOrderItem itemWorksOrderItem in (DbObjectCollection<PurchaseRequestOrderItemWorksOrderItem>)orderItem.WorksOrderItems)
                            {
                                // For a new order (no `EditParentId`), checks whether the works
                                // order item is already linked from another active, non-deleted
                                // order. Inside this branch `EditParentId` is null, so the
                                // edit-parent clause of the predicate never matches, and only
                                // links to this order are excluded.
                                if (!this.EditParentId.HasValue)
                                {
                                    PurchaseRequestOrderItemWorksOrderItemCollection itemCollection = new PurchaseRequestOrderItemWorksOrderItemCollection(PurchaseRequestOrderItemWorksOrderItemCollection.Filter.ByWorksOrderItem, new object[1]
                                    {
                                       itemWorksOrderItem.WorksOrderItemId
                                    });
                                    itemCollection.Load();
                                    // `SingleOrDefault` throws when more than one other link
                                    // matches. That exception reaches the catch block below, which
                                    // rolls back and reports the generic save error.
                                    if (itemCollection.Where<PurchaseRequestOrderItemWorksOrderItem>((Func<PurchaseRequestOrderItemWorksOrderItem, bool>)(x =>
                                    {
                                        if (x.IsActive && !x.IsDeleted)
                                        {
                                            int purchaseRequestOrderId = x.PurchaseRequestOrderId;
                                            int? editParentId = this.EditParentId;
                                            if (!(purchaseRequestOrderId == editParentId.GetValueOrDefault() & editParentId.HasValue))
                                                return x.PurchaseRequestOrderId != this.Id;
                                        }
                                        return false;
                                    })).SingleOrDefault<PurchaseRequestOrderItemWorksOrderItem>() != null)
                                    {
                                        itemWorksOrderItem.WorksOrderItem.Load();
                                        // The same predicate is run again to get the conflicting
                                        // link's order id. That order is loaded only to name it in
                                        // the message.
                                        PurchaseRequestOrder purchaseRequestOrder = new PurchaseRequestOrder(itemCollection.Where<PurchaseRequestOrderItemWorksOrderItem>((Func<PurchaseRequestOrderItemWorksOrderItem, bool>)(x =>
                                        {
                                            if (x.IsActive && !x.IsDeleted)
                                            {
                                                int purchaseRequestOrderId = x.PurchaseRequestOrderId;
                                                int? editParentId = this.EditParentId;
                                                if (!(purchaseRequestOrderId == editParentId.GetValueOrDefault() & editParentId.HasValue))
                                                    return x.PurchaseRequestOrderId != this.Id;
                                            }
                                            return false;
                                        })).SingleOrDefault<PurchaseRequestOrderItemWorksOrderItem>().PurchaseRequestOrderId);
                                        purchaseRequestOrder.Load();
                                        // The message shows the conflicting order's number, or its
                                        // requisition number when it has no order number yet.
                                        string str = purchaseRequestOrder.OrderNumber != null ? purchaseRequestOrder.OrderNumber : purchaseRequestOrder.RequisitionNumber;
                                        validationMessages.Add(string.Format((string)StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_OrderItemWorksOrderItemAlreadyLinked_Message"), (object)itemWorksOrderItem.WorksOrderItem.FullName, (object)str));
                                        // Returns without calling `Commit`; the transaction
                                        // context is disposed when the `using` block exits.
                                        return false;
                                    }
                                }
                                // The link is pointed at the saved item, then inserted when it has
                                // no `Id` yet or updated otherwise.
                                itemWorksOrderItem.PurchaseRequestOrderItemId = orderItem.Id;
                                if (itemWorksOrderItem.Id == 0)
                                    itemWorksOrderItem.Save();
                                else
                                    itemWorksOrderItem.Update();
                            }
                        }
                        // Items that carry a punch-out reference get their own item-level external
                        // reference. It fails the same way as the order-level one: rollback,
                        // messages replaced, generic error added.
                        if (!string.IsNullOrEmpty(orderItem.PunchOutExternalReference))
                        {
                            ExternalReference externalReference = new ExternalReference()
                            {
                                ExternalRef = orderItem.PunchOutExternalReference,
                                Object = EntityType.PurchaseOrderItem,
                                Integration = ExternalReference.IntegrationType.PunchOut,
                                ObjectId = orderItem.Id
                            };
                            if (externalReference.Create(out validationMessages) == ExternalReference.ValidationResult.Error)
                            {
                                accessContext.Transaction.Rollback();
                                validationMessages.Add(StaticProxy.Local.GetString("Admin", "PoItem_EditError_Message"));
                                return false;
                            }
                        }
                    }
                    // Order-level attribute values are stored against this order's `Id`, using the
                    // same insert-or-update rule as the item attributes.
                    foreach (ShSlAttribute shSlAttribute in (NonDbEntityCollection<ShAttribute>)this.Attributes)
                    {
                        foreach (ShAttributeValue shAttributeValue in shSlAttribute.GetValues(false).Cast<ShAttributeValue>())
                        {
                            shAttributeValue.ContainerId = this.Id;
                            if (shAttributeValue.Id == 0)
                                ((PersistentEntity)shAttributeValue).Save();
                            else
                                ((PersistentEntity)shAttributeValue).Update();
                        }
                    }
                    // The order details are updated last, still inside the transaction, so the
                    // commit covers them together with every write above.
                    ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);
                    accessContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception in the transactional part undoes all of its writes, is logged,
                    // and adds the generic save error to whatever messages were already collected.
                    accessContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
                // The file copy runs after the commit and outside the transaction. If it fails,
                // the saved order is not undone and the method still returns true; the messages
                // are replaced by a single generic save error.
                try
                {
                    if (flag)
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                }
                catch (Exception ex)
                {
                    validationMessages = new List<string>();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                }
                // Reaching this line means the commit ran, so `flag` is true here.
                return flag;
            }
        }
    }
}
