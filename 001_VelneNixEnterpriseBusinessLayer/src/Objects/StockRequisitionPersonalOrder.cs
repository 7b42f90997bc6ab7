/*
 * Implements the personal-order kind of stock requisition, which moves stock from a supply
 * location's stock into the requesting user's own stock. Save creates the requisition, its items
 * and one distribution per item inside a transaction. Update reconciles the edited items against
 * the stored ones. Edit makes a pending revision that points back to this requisition through
 * EditParentId. Approve walks the approval rule steps, and when the last approval is given it
 * settles the revision against its parent and queues stock movements through PostApproveEnqueue.
 * The cancel paths queue reversing movements, and the shipment cached in ShipmentInCreation is
 * grouped with those movements and marked historic when the order is replaced or cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Enterprise.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	/// Shares the stockroom.StockRequisition table with its base class, so rows of every
	/// requisition kind live together and this subclass overrides only the personal-order
	/// behaviour.
	/// </summary>
	[Table("stockroom.StockRequisition")]
	[UrlPath("StockRequisition/View")]
	[FilePathAttibute("StockRequisitions", 5)]
	public class StockRequisitionPersonalOrder : StockRequisition, IShipable
	{
		private const string SCHEME_PREFIX = "P";

		/// <summary>
		/// Hands the base class the scheme prefix for this requisition kind, taken from
		/// SCHEME_PREFIX.
		/// </summary>
		protected override string SchemePrefix
		{
			get
			{
				return SCHEME_PREFIX;
			}
		}

		/// <summary>
		/// Cache behind ShipmentInCreation. It stays null until the getter first runs for a saved
		/// requisition or until a value is assigned.
		/// </summary>
		private Shipment shipmentInCreation;
		public Shipment ShipmentInCreation
		{
			get
			{
				// The shipment is built lazily, and only once the requisition has an Id, because
				// the filter needs that Id. The getter only constructs the object, so callers
				// still check Exists or call Load before they read its data. On an unsaved
				// requisition the property returns null.
				if (this.shipmentInCreation == null && this.Id != 0)
				{
					this.shipmentInCreation = new Shipment(Enterprise.BusinessLayer.Objects.Shipment.Filter.InCreationByStockRequisition, this.Id
					);
				}

				return this.shipmentInCreation;
			}
			set
			{
				this.shipmentInCreation = value;
			}
		}

		public StockRequisitionPersonalOrder()
			: base()
		{
		}

		public StockRequisitionPersonalOrder(Int32 id)
			: base(id)
		{
		}

		public StockRequisitionPersonalOrder(Filter filter, params object[] args)
			: base(filter, args)
		{
		}

		public StockRequisitionPersonalOrder(StockRequisition requisition)
			: base(requisition)
		{
		}

		/// <summary>
		/// Inserts a new requisition, or defers to the parameterless Update when it already has an
		/// Id. The insert writes the header, an audit entry, the items, their distributions and the
		/// attribute values in a single transaction. Attached files are copied afterwards, outside
		/// the transaction. The result is true only when base.Save succeeded.
		/// </summary>
		public override bool Save(out List<String> validationMessages, Guid tempGuid = new Guid())
		{
			validationMessages = new List<String>();

			// An existing record goes to the parameterless Update, so validationMessages stays
			// empty on that path.
			if (this.Id != 0)
			{
				return this.Update();
			}

			using (DatabaseAccessContext currentCompanyContext = DatabaseAccessContext.CreateTransactionContext())
			{
				Boolean successfullySaved = false;

				try
				{
					// A pending revision built by Edit already carries its parent's
					// RequisitionNumber and keeps it. Any other requisition gets a new number. The
					// out argument replaces the list created above with the messages from number
					// generation.
					this.requisitionNumber = this.EditStatus != StockRequisitionEditStatus.Pending ? this.GenerateGenericRequisitionNumber(out validationMessages) : this.RequisitionNumber;
					// An empty number means generation failed, and its messages are returned to
					// the caller.
					if (string.IsNullOrEmpty(requisitionNumber))
					{
						return false;
					}

					// A newly saved requisition always starts in the StockRequisition status with
					// nothing queued for stock, whatever status it had in memory.
					this.Status = StockRequisitionStatus.StockRequisition;
					this.StockQueueStatus = QueueStatus.None;

					User user = null;
					user = this.RequestedBy;
					// The requester is loaded first, because its LocationId is checked next and
					// SetRequestedBy copies its details onto this requisition.
					user.Load();
					if (!this.RequestedBy.LocationId.HasValue)
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_UserDepartmentLocationIdIsNull_Message"));
						currentCompanyContext.Transaction.Rollback();
						return false;
					}

					this.SetRequestedBy(user);
					// SetStockInfo resolves the requester's personal stock and the supply
					// location's stock. Without both, items cannot be booked, so the transaction
					// is rolled back.
					if (!this.SetStockInfo(ref validationMessages))
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
						currentCompanyContext.Transaction.Rollback();
						return false;
					}

					// A first version takes the current UTC time as its request date. A revision
					// instead copies the requester identity from its parent, so edits keep the
					// original requester. Its RequestedDate was already copied by Edit.
					if (!this.EditParentId.HasValue)
					{
						this.requestedDate = DateTime.UtcNow;
					}
					else
					{
						StockRequisition parentRequisition = new StockRequisition(this.EditParentId.Value);
						if (parentRequisition.Load())
						{
							RequestedById = parentRequisition.RequestedById;
							requestedFirstName = parentRequisition.RequestedFirstName;
							requestedLastName = parentRequisition.RequestedLastName;
							requestedEmail = parentRequisition.RequestedEmail;
						}
					}

					successfullySaved = base.Save();
					if (!successfullySaved)
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
						currentCompanyContext.Transaction.Rollback();
						return false;
					}

					// Only a first version gets the Created audit entry. For a revision, Edit
					// writes the Edited entry on the parent.
					if (!this.EditParentId.HasValue)
					{
						using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, User.CurrentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Created, string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
						{
							auditTrail.Save();
						}
					}

					// Locations are accessed below, but we should ensure that they are populated
					if (this.SupplyLocation.LocationSections.Count == 0)
						this.SupplyLocation.LocationSections.Load();

					// Every distribution written below needs a LocationSectionId, so the root
					// section of the supply location is used. If that location has none yet, one
					// is created and added to the cached collection, so later saves in this
					// session find it.
					LocationSection defaultLocationSection = this.SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
					if (defaultLocationSection == null)
					{
						defaultLocationSection = new LocationSection
						{
							LocationId = this.SupplyLocation.Id,
							Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName"),
							Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription"),
							Coordinate1 = 0,
							Coordinate2 = 0,
							Coordinate3 = 0,
							IsActive = true,
							IsRoot = true,
						};
						defaultLocationSection.Save();

						this.SupplyLocation.LocationSections.Add(defaultLocationSection);
					}

					// Items are saved only after the header, because each item needs the header's
					// new Id.
					foreach (StockRequisitionItem item in this.RequisitionItems)
					{
						item.StockRequisitionId = this.Id;
						item.Save();

						// Each item gets exactly one distribution for its full quantity, charged
						// to the root section. For example, an item of 10 units gives one
						// distribution of 10.
						StockRequisitionItemDistribution dist = new StockRequisitionItemDistribution
						{
							StockRequisitionItemId = item.Id,
							Quantity = item.Quantity,
							ItemAccountId = item.ItemAccountId,
							LocationSectionId = defaultLocationSection.Id
						};
						dist.Save();

						// Replacing the collection keeps the item's in-memory distributions equal
						// to what was just written, so a later enqueue on this instance does not
						// need to reload them.
						item.Distributions = new StockRequisitionItemDistributionCollection();

						item.Distributions.Add(dist);
					}

					if (this.Attributes != null)
					{
						foreach (ShSlAttribute attribute in this.Attributes)
						{
							foreach (ShSlAttributeValue attributeValue in attribute.GetValues(false))
							{
								// Attribute values are linked to this requisition through
								// ContainerId. A value with Id 0 is inserted and any other value
								// is updated.
								ShAttributeValue attributeValueEnterprise = (ShAttributeValue)attributeValue;
								attributeValueEnterprise.ContainerId = this.Id;
								if (attributeValueEnterprise.Id == 0)
									attributeValueEnterprise.Save();
								else
									attributeValueEnterprise.Update();
							}
						}
					}

					currentCompanyContext.Transaction.Commit();
				}
				catch (Exception ex)
				{
					currentCompanyContext.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return false;
				}

				try
				{
					// File copying runs after the commit and only when the header was saved. A
					// failure here is logged and reported but does not change the returned result.
					// The out argument again replaces validationMessages.
					if (successfullySaved)
					{
						this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
					}
				}
				catch (Exception ex)
				{
					validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
					StaticProxy.Logger.Log(ex);
				}

				
				return successfullySaved;
			}
		}


		/// <summary>
		/// Passes straight to the base implementation, with no shipment check, unlike the other
		/// Cancel overload.
		/// </summary>
		public override ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
		{
			return base.Cancel(out validationMessages, reasonForCancelling);
		}

		public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
		{
			// A cancel is refused when CheckShipmentStatusForCancelAndEdit fails, and in that case
			// the base cancel is never called.
			if (!CheckShipmentStatusForCancelAndEdit())
			{
				validationMessages = new List<string>();
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_ShipmentStatus_Message"));
				return false;
			}
			return base.Cancel(reasonForCancelling, out validationMessages);
		}

		/// <summary>
		/// Creates a pending revision instead of changing this requisition. The copy is saved
		/// through its own Save, and this requisition then records the copy's Id in
		/// EditPendingChangeId and gets an Edited audit entry. The checks run in order and each one
		/// stops at the first failure: the record exists, it is not cancelled, no edit is already
		/// pending, the shipment state allows it, and the user has edit rights.
		/// </summary>
		public override bool Edit(string reasonForEditing, out List<string> validationMessages)
		{
			User currentUser = (User)User.CurrentUser;
			validationMessages = new List<string>();

			if (!this.Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return false;
			}

			if (this.Status == StockRequisitionStatus.Cancelled)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionCancelled_Message"));
				return false;
			}

			// Only one pending revision is allowed at a time. Approve clears EditPendingChangeId
			// on the parent once the revision is authorised.
			if (this.EditPendingChangeId.HasValue && this.EditPendingChangeId > 0)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionHasPendingChanges_Message"));
				return false;
			}

			if (!CheckShipmentStatusForCancelAndEdit())
			{
				// The list is recreated here, so this message is the only one returned.
				validationMessages = new List<string>();
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_ShipmentStatus_Message"));
				return false;
			}

			if (!this.CanEdit())
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_InsufficientPermissions_Message"));
				return false;
			}

			this.RequestedBy.Load();
			if (!this.RequestedBy.LocationId.HasValue)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_UserDepartmentLocationIdIsNull_Message"));
				return false;
			}

			// The copy keeps the requisition number, group number and requester, sets EditParentId
			// to this requisition and starts as Pending. Because of the Pending status, its Save
			// keeps the number instead of generating a new one. EditRevisionNumber goes up by one,
			// so a parent at revision 2 produces revision 3.
			StockRequisition newRequisition = new StockRequisitionPersonalOrder
			{
				RequestedById = this.RequestedById,
				RequestedFirstName = this.RequestedFirstName,
				RequestedLastName = this.RequestedLastName,
				RequestedEmail = this.RequestedEmail,
				RequestedDate = this.RequestedDate,
				RequisitionNumber = this.RequisitionNumber,
				GroupNumber = this.GroupNumber,
				DepartmentId = this.DepartmentId,
				CompanyCode = this.CompanyCode,
				DeliveryLocationId = this.DeliveryLocationId,
				CurrencyConvRate = this.CurrencyConvRate,
				RequisitionTotal = this.RequisitionTotal,
				Status = StockRequisitionStatus.StockRequisition,
				IsDeleted = this.IsDeleted,
				EditComment = reasonForEditing,
				EditParentId = this.Id,
				EditById = currentUser.Id,
				EditStatus = StockRequisitionEditStatus.Pending,
				EditRevisionNumber = (this.EditRevisionNumber + 1),
				DeliveryName = this.DeliveryName,
				DeliveryAddress = this.DeliveryAddress,
				DeliveryDate = this.DeliveryDate,

				Type = this.Type,

				SupplyLocationId = this.SupplyLocationId,
				CompanyId = this.CompanyId,
				Comments = this.Comments
			};

			// For each attribute on the new copy, the first stored value of the matching original
			// attribute, looked up by UniqueId, is copied across. Attributes with no original, or
			// no stored values, are left empty.
			foreach (ShSlAttribute attribute in newRequisition.Attributes)
			{
				ShSlAttribute originalAttribute = (ShSlAttribute)this.Attributes.Where(m => m.UniqueId == attribute.UniqueId).FirstOrDefault();
				IEnumerable<ShSlAttributeValue> values = originalAttribute != null ? originalAttribute.GetValues(true) : null;
				if (originalAttribute != null && values != null && values.Count() > 0)
					attribute.AddValue(new ShSlAttributeValue(this, (ShAttributeDefinition)attribute.Definition, values.FirstOrDefault().Value, values.FirstOrDefault().DisplayName, values.FirstOrDefault().ExportValue));
			}

			newRequisition.RequisitionItems = new StockRequisitionItemCollection();

			// Items are reloaded from the database before copying, and only the items returned by
			// FilterItemsByPermissions go into the revision.
			this.RequisitionItems.Load();
			foreach (StockRequisitionItem requisitionItem in FilterItemsByPermissions())
			{
				// StockRequisitionId is still 0 here, because the copy has no Id yet. Save sets
				// the real Id on each item. PreviousRevisionId links each new item to the line it
				// replaces, and sent and received quantities are carried over.
				using (StockRequisitionItem newItem = new StockRequisitionItem
				{
					StockRequisitionId = newRequisition.Id,
					ItemId = requisitionItem.ItemId,
					Name = requisitionItem.Name,
					Price = requisitionItem.Price,
					Discount = requisitionItem.Discount,
					Quantity = requisitionItem.Quantity,
					QuantitySent = requisitionItem.QuantitySent,
					QuantityReceived = requisitionItem.QuantityReceived,
					PreviousRevisionId = requisitionItem.Id,
					DateAuthorized = requisitionItem.DateAuthorized,

					UnitOfMeasure = requisitionItem.UnitOfMeasure,
					UnitOfMeasureId = requisitionItem.UnitOfMeasureId,
					ItemAccountId = requisitionItem.ItemAccountId,
					Comment = requisitionItem.Comment,
				})
				{
					newRequisition.RequisitionItems.Add(newItem);
				}
			}

			// Saving the copy goes through Save above, with the Pending edit status. When it
			// fails, its messages are returned and this requisition is left unchanged.
			if (!newRequisition.Save(out validationMessages))
				return false;

			User user1 = (User)User.CurrentUser;

			// This second transaction starts only after the copy's Save has returned. It links the
			// parent to the revision and records the edit.
			using (DatabaseAccessContext databaseContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					this.EditPendingChangeId = newRequisition.Id;
					this.Update();

					using (StockRequisitionAuditTrail editingAuditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, user1.FullName, reasonForEditing, StockRequisitionAuditTrail.StockRequisitionEvent.Edited, string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEdited_Message"), user1.FullName)))
					{
						editingAuditTrail.Save();
					}

					databaseContext.Transaction.Commit();
				}
				catch (Exception ex)
				{
					databaseContext.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Saves changes to a requisition that is still open, meaning its status is
		/// StockRequisition or Forwarded. The edited item list is compared with the stored one:
		/// removed items are deleted together with their distributions, added items get one
		/// root-section distribution each, and items in both lists are updated. Header, audit
		/// entry, item changes and attributes are committed together.
		/// </summary>
		public override Boolean Update(out List<string> validationMessages)
		{
			validationMessages = new List<string>();
			User currentUser = (User)User.CurrentUser;

			if (!this.Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return false;
			}

			if (this.Status == StockRequisitionStatus.Cancelled)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionCancelled_Message"));
				return false;
			}

			if (this.Status != StockRequisitionStatus.StockRequisition
				&& this.Status != StockRequisitionStatus.Forwarded)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionStatus_Message"));
				return false;
			}

			// The stored state is read through a separate instance, because this instance holds
			// the edited values that are compared against it.
			var currentRequisition = new StockRequisition(this.Id);
			if (!currentRequisition.Load())
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return false;
			}
			// The three item sets below are lazy LINQ queries and are only evaluated by the loops
			// inside the transaction. For example, stored items {A, B} and edited items {B, C}
			// give removed {A}, added {C} and combined {B}.
			currentRequisition.RequisitionItems.Load();

			// Items that have been removed - every item in the current record that does not exist in the updated record.
			var itemsRemoved = currentRequisition.RequisitionItems.Except(this.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

			// Items that have been added - every item in the updated record that does not exist in the current record
			var itemsAdded = this.RequisitionItems.Where(item => currentRequisition.RequisitionItems[item.UniqueId] == null);

			// Items that are being combined - every item that exists in both the current record and the updated record.
			var itemsCombined = this.RequisitionItems.Intersect(currentRequisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

        

			using (DatabaseAccessContext databaseContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// Stock links are re-resolved before anything is written, in case the
					// requester or supply location changed.
					if (!this.SetStockInfo(ref validationMessages))
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
						databaseContext.Transaction.Rollback();
						return false;
					}

					this.RequestedBy.Load();
					this.SetRequestedBy(this.RequestedBy);
					if (!this.RequestedBy.LocationId.HasValue)
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_UserDepartmentLocationIdIsNull_Message"));
						databaseContext.Transaction.Rollback();
						return false;
					}

					// Update database, add audit trail
					this.Update();
					using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, currentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Updated, string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), currentUser.FullName)))
					{
						auditTrail.Save();
					}

					// Remove deleted items and their distributions
					foreach (StockRequisitionItem item in itemsRemoved)
					{
						// Distributions are deleted before their item, so none is left pointing at
						// a deleted item.
						var filter = new StockRequisitionItemDistributionCollection(StockRequisitionItemDistributionCollection.Filter.ByStockRequisitionItem, item.Id);
						if (filter.Load())
						{
							foreach (StockRequisitionItemDistribution itemItemAccountId in filter)
							{
								itemItemAccountId.Delete();
							}
						}

						item.Delete();
					}

					// Locations are accessed below, but we should ensure that they are populated
					if (this.SupplyLocation.LocationSections.Count == 0)
						this.SupplyLocation.LocationSections.Load();

					// The same root-section lookup as in Save, needed because added items must get
					// a distribution.
					LocationSection defaultLocationSection = this.SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
					if (defaultLocationSection == null)
					{
						defaultLocationSection = new LocationSection
						{
							LocationId = this.SupplyLocation.Id,
							Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName"),
							Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription"),
							Coordinate1 = 0,
							Coordinate2 = 0,
							Coordinate3 = 0,
							IsActive = true,
							IsRoot = true,
						};
						defaultLocationSection.Save();

						this.SupplyLocation.LocationSections.Add(defaultLocationSection);
					}

					// Add new items and their distributions
					foreach (StockRequisitionItem item in itemsAdded)
					{
						item.StockRequisitionId = this.Id;
						item.Save();

						StockRequisitionItemDistribution dist = new StockRequisitionItemDistribution
						{
							StockRequisitionItemId = item.Id,
							Quantity = item.Quantity,
							ItemAccountId = item.ItemAccountId,
							LocationSectionId = defaultLocationSection.Id
						};
						dist.Save();

						item.Distributions = new StockRequisitionItemDistributionCollection();

						item.Distributions.Add(dist);
					}

					// Items combined
					foreach (StockRequisitionItem item in itemsCombined)
					{
						// The stored version of the line is found by Id. Authorisation date,
						// previous revision, and sent and received quantities are then copied from
						// it, so an update can never change them.
						StockRequisitionItem oldItem = currentRequisition.RequisitionItems.First(item1 => item1.Id == item.Id);

						item.DateAuthorized = oldItem.DateAuthorized;
						item.PreviousRevisionId = oldItem.PreviousRevisionId;
						item.QuantitySent = oldItem.QuantitySent;
						item.QuantityReceived = oldItem.QuantityReceived;
						item.StockRequisitionId = this.Id;

						item.Update();

						// Every distribution of a combined item takes the item's full quantity and
						// account. For example, an item changed from 10 to 12 sets each of its
						// distributions to 12.
						if (item.Distributions.Count == 0)
						{
							item.Distributions.Load();
						}

						foreach (StockRequisitionItemDistribution dist in item.Distributions)
						{
							dist.Quantity = item.Quantity;
							dist.ItemAccountId = item.ItemAccountId;

							dist.ModifiedOn = DateTime.UtcNow;
							dist.ModifiedById = StaticProxy.UserManager.CurrentUser.Id;

							dist.Update();
						}
					}

					foreach (ShSlAttribute attribute in this.Attributes)
					{
						foreach (ShSlAttributeValue attributeValue in attribute.GetValues(false))
						{
							ShAttributeValue attributeValueEnterprise = (ShAttributeValue)attributeValue;
							if (attributeValueEnterprise.Id == 0)
								attributeValueEnterprise.Save();
							else
								attributeValueEnterprise.Update();
						}
					}

					databaseContext.Transaction.Commit();
				}
				catch (Exception ex)
				{
					databaseContext.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Works out the status that an authorised requisition takes. A first version is always
		/// Unsent. A revision is judged from its copied line quantities: nothing sent gives Unsent,
		/// partly sent gives Partial, fully sent with nothing or only part received gives Sent, and
		/// fully sent and fully received gives Closed. StockQueueStatus is set to Pending in every
		/// case.
		/// </summary>
		protected override void DetermineStatus()
		{
			this.StockQueueStatus = QueueStatus.Pending;

			if (this.EditParentId.HasValue)
			{
				// All returns true for an empty item list, so a revision with no items becomes
				// Unsent.
				if (this.RequisitionItems.All(i => i.QuantitySent == decimal.Zero))
				{
					this.Status = StockRequisitionStatus.Unsent;
				}
				else
				{
					// Not every line is fully sent, for example one line sent 5 of 5 and another
					// sent 0 of 3, so the revision is Partial.
					if (this.RequisitionItems.All(i => i.QuantityRemainingToSend == decimal.Zero))
					{
						if (this.RequisitionItems.All(i => i.QuantityReceived == decimal.Zero))
						{
							this.Status = StockRequisitionStatus.Sent;
						}
						else
						{
							// Every line is fully sent and some have been received. When every
							// line is also fully received the revision is Closed, otherwise it
							// stays Sent.
							if (this.RequisitionItems.All(i => i.QuantityRemainingToReceive == decimal.Zero))
							{
								this.Status = StockRequisitionStatus.Closed;
							}
							else
							{
								this.Status = StockRequisitionStatus.Sent;
							}
						}
					}
					else
					{
						this.Status = StockRequisitionStatus.Partial;
					}
				}
			}
			else
			{
				this.Status = StockRequisitionStatus.Unsent;
			}
		}

		/// <summary>
		/// Records the current user's approval for the current rule step. When this is the last
		/// approval in the last step, the requisition is authorised: items are stamped, the status
		/// is derived, a revision replaces its parent, and stock movements are queued, all in one
		/// transaction. The result is Authorize. Otherwise the approval is recorded, the status
		/// becomes Forwarded, and the step advances when it is complete. The result is Success.
		/// </summary>
		public override ApproveValidationResult Approve(out List<string> validationMessages)
		{
			// An amount limit of zero is passed to every rule-step lookup in this method.
			decimal amountLimit = 0;

			List<string> cList = null;

			validationMessages = new List<string>();
			if (!this.Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return ApproveValidationResult.Error;
			}

			this.RequestedBy.Load();
			if (!this.RequestedBy.LocationId.HasValue)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_UserDepartmentLocationIdIsNull_Message"));
				return ApproveValidationResult.Error;
			}

			User currentUser = (User)User.CurrentUser;

			// Only open requisitions, meaning status StockRequisition or Forwarded, can be
			// approved.
			if (this.Status != StockRequisitionStatus.Forwarded
				&& this.Status != StockRequisitionStatus.StockRequisition)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
				return ApproveValidationResult.StatusNotCorrect;
			}

			// The first approval starts the rule at its first step. A rule with no step reports an
			// error.
			if (this.CurrentApprovalRuleStep == null)
			{
				this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, amountLimit);

				if (this.CurrentApprovalRuleStep == null)
				{
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
					return ApproveValidationResult.Error;
				}
			}

			this.Approvals.Load();
			if (this.Approvals != null && this.Approvals.Count(x => x.UserId == currentUser.Id) > 0)
			{
				// The user counts as having already approved only if they have an Approved record
				// for this step and no Forwarded record for it. A step that was forwarded back to
				// them can be approved again.
				if ((this.Approvals.Where(x => x.UserId == currentUser.Id &&
					x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
					x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any()) &&
					!(this.Approvals.Where(x => x.UserId == currentUser.Id &&
						x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
						x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any()))
				{
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
					return ApproveValidationResult.AlreadyApproved;
				}
			}

			// Material and Capital steps need the type-specific right, and Generic steps need the
			// general approve right. Any other step type passes without a rights check.
			switch (this.CurrentApprovalRuleStep.StepType)
			{
				case ApprovalRule.ApprovalRuleType.Material:
				case ApprovalRule.ApprovalRuleType.Capital:
					if (!CanApproveSpecific(this.CurrentApprovalRuleStep.StepType))
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
						return ApproveValidationResult.HasNoApprovalRights;
					}
					break;
				case ApprovalRule.ApprovalRuleType.Generic:
					if (!this.CanApprove())
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
						return ApproveValidationResult.HasNoApprovalRights;
					}
					break;
			}

			using (DatabaseAccessContext databaseContext = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// The value is kept in a field as well as used here. The non-final branch
					// reads it later to decide whether to archive other approvals and advance the
					// step.
					this.isLastApprovalInStep = this.CheckIsLastApprovalInStep();
					bool isLastStep = this.CheckIsLastStepInApprovalRule(amountLimit);
					// Is the last approval that the user is able to execute
					if (isLastStep && this.isLastApprovalInStep)
					{
						//check for a group number first
                      

						if (this.EditParentId == null)
						{
							// A first version gets its group number at final authorisation. A
							// revision keeps the one copied from its parent. An empty result stops
							// the approval with an error.
							this.GroupNumber = this.GenerateGroupNumber(out validationMessages);
							if (string.IsNullOrEmpty(this.groupNumber))
							{
								return ApproveValidationResult.Error;
							}
						}

						if (this.CurrentApprovalRuleStep == null)
						{
							this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, amountLimit);
						}

						if (this.RequisitionItems.Count() == 0)
							this.RequisitionItems.Load();

						// Each line is stamped with the authorisation time. Its distributions are
						// touched so their modification details record this approval.
						foreach (StockRequisitionItem item in this.RequisitionItems)
						{
							item.DateAuthorized = DateTime.UtcNow;
							item.Update();

							if (item.Distributions.Count == 0)
							{
								item.Distributions.Load();
							}

							foreach (StockRequisitionItemDistribution dist in item.Distributions)
							{
								dist.ModifiedOn = DateTime.UtcNow;
								dist.ModifiedById = StaticProxy.UserManager.CurrentUser.Id;

								dist.Update();
							}
						}

						this.EditStatus = StockRequisitionEditStatus.Current;
						this.SetAuthorizedBy(currentUser);
						// The status held before DetermineStatus runs is kept in CurrentStatus.
						this.CurrentStatus = Status;

						this.DetermineStatus();

						this.Update();

						if (this.EditParentId.HasValue)
						{
							// When a revision is authorised, its parent becomes Historic, loses
							// its pending-change link and is queued again. The parent's shipment
							// in creation, if one is loaded, is also made historic and adopted as
							// this instance's ShipmentInCreation, so CancelParentEnqueue works on
							// the same shipment later.
							StockRequisitionPersonalOrder parentRequisition = new StockRequisitionPersonalOrder(this.EditParentId.Value);
							bool parentFound = parentRequisition.Load();
							if (parentFound)
							{
								parentRequisition.EditPendingChangeId = null;
								parentRequisition.Status = StockRequisitionStatus.Historic;
								parentRequisition.StockQueueStatus = QueueStatus.Pending;
								parentRequisition.Update();

								if (parentRequisition.ShipmentInCreation.Load())
								{
									ShipmentInCreation = parentRequisition.ShipmentInCreation;
									ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
									ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
									ShipmentInCreation.Update();
								}

								// Revision links are updated and the parent's attached files are
								// copied to this revision after the parent has been retired.
								ExStockRequisition.UpdateRevisions(this);

								this.CopyFromParentToEntityDirectory(parentRequisition, out cList, false);
							}
						}

						StockRequisitionApproval approval;

						if (this.CurrentApprovalRuleStep == null)
						{
							ApprovalRuleStep approvalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, amountLimit);

							approval = new StockRequisitionApproval
							{
								StockRequisitionId = this.Id,
								ApplicationId = 2,
								Status = StockRequisitionApproval.ApprovalStatus.Approved,
								ApprovalRuleStepId = approvalRuleStep.Id,
								UserId = User.CurrentUser.Id,
								ApprovalType = approvalRuleStep.StepType,
								Date = DateTime.UtcNow
							};
							approval.Save();
						}
						else
						{
							// A Forwarded record that this user already holds for the step is
							// turned into Approved. If there is none, a new Approved record is
							// created for this user and step.
							approval = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
								x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
								x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
							if (approval != null)
							{
								if (!approval.Exists)
									approval.Load();
								approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
								approval.Update();
							}
							else
							{
								approval = new StockRequisitionApproval
								{
									StockRequisitionId = this.Id,
									ApplicationId = 2,
									Status = StockRequisitionApproval.ApprovalStatus.Approved,
									ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
									UserId = User.CurrentUser.Id,
									ApprovalType = this.CurrentApprovalRuleStep.StepType,
									Date = DateTime.UtcNow
								};
								approval.Save();
							}
						}

						this.CurrentApprovalRuleStep.ApprovalRule.Load();
						string auditTrailComment = string.Empty;
						this.ApprovalProcessAuditTrail(approval, isLastStep && this.isLastApprovalInStep, false, false, out auditTrailComment);

						// Write in Audit Trail
						using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, currentUser.Id, currentUser.FullName, null, this.EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesAuthorised, auditTrailComment))
						{
							auditTrail.Save();
						}

						// With the step finished, Forwarded records that other users hold for it
						// are archived so that they no longer wait for action.
						foreach (StockRequisitionApproval requisitionApproval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id &&
							(x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
							x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)).ToList())
						{
							requisitionApproval.Status = StockRequisitionApproval.ApprovalStatus.Archived;
							requisitionApproval.Update();
						}

						// Queuing the stock movements is part of the same transaction, so a
						// failure there undoes the whole authorisation.
						if (!this.PostApproveEnqueue(ref validationMessages))
						{
							databaseContext.Transaction.Rollback();
							return ApproveValidationResult.Error;
						}

						databaseContext.Transaction.Commit();

						return ApproveValidationResult.Authorize;
					}
					else   // Not the last approval in the last step that this user is able to execute
					{
						StockRequisitionApproval approval;

						if (this.CurrentApprovalRuleStep == null)
						{
							this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, amountLimit);

							approval = new StockRequisitionApproval
							{
								StockRequisitionId = this.Id,
								ApplicationId = 2,
								Status = StockRequisitionApproval.ApprovalStatus.Approved,
								ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
								UserId = User.CurrentUser.Id,
								ApprovalType = this.CurrentApprovalRuleStep.StepType,
								Date = DateTime.UtcNow
							};
							approval.Save();
						}
						else
						{
							approval = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
								x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
								x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
							if (approval != null)
							{
								if (!approval.Exists)
									approval.Load();
								approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
								approval.Update();
							}
							else
							{
								approval = new StockRequisitionApproval
								{
									StockRequisitionId = this.Id,
									ApplicationId = 2,
									Status = StockRequisitionApproval.ApprovalStatus.Approved,
									ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
									UserId = User.CurrentUser.Id,
									ApprovalType = this.CurrentApprovalRuleStep.StepType,
									Date = DateTime.UtcNow
								};
								approval.Save();
							}
						}

						if (this.RequisitionItems.Count() == 0)
							this.RequisitionItems.Load();

						// Any approval that does not finish the rule leaves the requisition
						// Forwarded.
						if (!(this.Status == StockRequisitionStatus.Forwarded))
							this.Status = StockRequisitionStatus.Forwarded;

						if (this.EditParentId.HasValue)
						{
							// For a revision, an intermediate approver must be able to view the
							// parent order, otherwise the approval is rolled back.
							StockRequisition parentRequisition = new StockRequisition(this.EditParentId.Value);
							bool found = parentRequisition.Load();

							if (found)
							{
								if (!parentRequisition.CanView())
								{
									databaseContext.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoViewPermissionsOnParentOrder_Message"));
									return ApproveValidationResult.Error;
								}
							}
						}

						this.CurrentApprovalRuleStep.ApprovalRule.Load();
						string auditTrailComment = string.Empty;
						if (!approval.AsProxyOf.HasValue)
						{
							this.ApprovalProcessAuditTrail(approval, isLastStep && this.isLastApprovalInStep, false, false, out auditTrailComment);
							// Write in Audit Trail
							using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, currentUser.Id, currentUser.FullName, null, this.EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesAuthorised, auditTrailComment))
							{
								auditTrail.Save();
							}
						}
						else
						{
							this.ApprovalProcessAuditTrail(approval, isLastStep && this.isLastApprovalInStep, false, false, out auditTrailComment);

							// Write in Audit Trail
							using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, currentUser.Id, currentUser.FullName, null, this.EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesAuthorised, auditTrailComment))
							{
								auditTrail.Save();
							}
						}


						if (this.isLastApprovalInStep)
						{
							foreach (StockRequisitionApproval requisitionApproval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id &&
								(x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
								x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)).ToList())
							{
								requisitionApproval.Status = StockRequisitionApproval.ApprovalStatus.Archived;
								requisitionApproval.Update();
							}
						}

						// The rule moves to its next step only when this approval completes the
						// current one.
						if (this.isLastApprovalInStep || this.CurrentApprovalRuleStep == null)
						{
							this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, amountLimit);
						}

						this.Update();
						databaseContext.Transaction.Commit();

						return ApproveValidationResult.Success;
					}

				}
				catch (Exception ex)
				{
					databaseContext.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return ApproveValidationResult.Error;
				}
			}
		}

		public override ApproveValidationResult Reject(out List<string> validationMessages, string comment)
		{
			return base.Reject(out validationMessages, comment);
		}

		public override ForwardValidationResult Forward(out List<string> validationMessages, string comment)
		{
			return base.Forward(out validationMessages, comment);
		}

		/// <summary>
		/// Sets this requisition's stock links: the requester's personal stock is the stock it is
		/// for, and the supply location's stock is the stock it is from. EnsureStock may add
		/// messages. Any message in the list makes this return false, including messages added
		/// before the call.
		/// </summary>
		protected override bool SetStockInfo(ref List<string> validationMessages)
		{
			Stock stock = null;
			Stock stock1 = null;

			stock = Stock.EnsureStock(Stock.Filter.ByUser, this.RequestedById, ref validationMessages);
			stock1 = Stock.EnsureStock(Stock.Filter.ByLocation, this.SupplyLocationId, ref validationMessages);

			if (stock == null || stock1 == null)
				return false;

			this.RequisitionForStockId = stock.Id;
			this.RequisitionFromStockId = stock1.Id;

			return validationMessages.Count == 0;
		}

		/// <summary>
		/// Queues the reversing stock movements for a cancelled personal requisition, with one
		/// queue line for each item and one queue distribution for each item distribution. If a
		/// shipment in creation exists, its unbooking is queued first under a shared group GUID,
		/// and the main document joins that group. The method stops and returns false at the first
		/// save that fails.
		/// </summary>
		protected override bool PostCancelEnqueue(ref List<string> validationMessages)
		{
			if (this.RequisitionItems.Count == 0)
				this.RequisitionItems.Load();

			// Distinct unit-of-measure Ids are joined into one comma-separated list, so every unit
			// needed below is fetched in a single load.
			string unitOfMeasureIds = string.Join(",", this.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

			UnitOfMeasureCollection uomCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
			uomCollection.Load();

			Guid? groupGid = Guid.NewGuid();

			bool groupedDocument = false;
			// The Exists check on the left calls the getter first, which creates the cached
			// shipment. Load runs only when that shipment is not already loaded.
			if (this.ShipmentInCreation.Exists || this.ShipmentInCreation.Load())
			{
				groupedDocument = true;
				if (!this.ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, uomCollection, this, groupGid))
				{
					return false;
				}
			}

			StockQueueDocument document = new StockQueueDocument
			{
				CreatedOn = DateTime.UtcNow,
				ObjectId = this.Id,
				ObjectType = EntityType.StockRequisition,
				DocumentType = StockQueueDocument.InventoryDocumentType.PersonalRequisition,
				StockQueueAction = StockQueue.StockQueueAction.PersonalRequisitionCancel,
				IsMainDocument = true,
				GroupGID = !groupedDocument ? null : groupGid
			};
			document.Save();

			// The supply stock's location is loaded only for its name, which goes into each audit
			// comment.
			Stock stock = new Stock(this.RequisitionFromStockId);
			stock.Load();

			DeliveryLocation deliveryLocation = new DeliveryLocation(stock.LocationId.Value);
			deliveryLocation.Load();

			foreach (StockRequisitionItem item in this.RequisitionItems)
			{
				UnitOfMeasure unitOfMeasure = uomCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();

				// The base-unit quantity is the line quantity multiplied by the unit's
				// RateOfConversion. For example, 3 units at a rate of 12 gives 36 base units.
				using (StockQueue stockQueue = new StockQueue(StockQueue.StockQueueAction.PersonalRequisitionCancel, this.RequisitionForStockId, this.RequisitionFromStockId, item.ItemId.Value, item.Quantity, unitOfMeasure.Id, item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure.BaseUnitOfMeasureId)
				{
					StockQueueDocumentId = document.Id,
					ObjectLineItemId = item.Id,
					StockRequisitionItemId = item.Id,
					StockRequisitionId = this.Id
				})
				{
					if (!stockQueue.Save())
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
						return false;
					}

					// Distributions are loaded only when none are in memory, which keeps the ones
					// that Save or Update attached.
					if (item.Distributions.Count == 0)
					{
						item.Distributions.Load();
					}

					foreach (StockRequisitionItemDistribution itemItemAccount in item.Distributions)
					{
						StockQueueDistribution stockQueueDist = new StockQueueDistribution()
						{
							StockQueueId = stockQueue.Id,
							DepartmentId = DepartmentId,
							UserId = ((User)User.CurrentUser).Id,
							UserName = ((User)User.CurrentUser).FullName,
							LocationSectionId = itemItemAccount.LocationSectionId.Value,
							FromItemAccountId = itemItemAccount.ItemAccountId,
							BaseUOMQuantity = itemItemAccount.Quantity * unitOfMeasure.RateOfConversion,
							Quantity = itemItemAccount.Quantity,
							BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
							UnitOfMeasureId = unitOfMeasure.Id,
							EventId = (int)StockAuditTrail.StockRequisitionEvent.PersonalRequisitionCancel,
							EventDate = DateTime.UtcNow,
							EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PersonalRequisitionCancel"), itemItemAccount.Quantity, deliveryLocation.Name, this.RequisitionNumber)
						};

						if (!stockQueueDist.Save())
						{
							validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Queues a reversal of the parent order's items inside the group given by groupGid, as a
		/// secondary document. It is used when an authorised revision replaces a parent that has
		/// not been sent. Its steps match PostCancelEnqueue, except that the quantities and stock
		/// Ids come from the parent.
		/// </summary>
		private bool CancelParentEnqueue(ref List<string> validationMessages, StockRequisition parentOrder, Guid? groupGid)
		{
			if (parentOrder.RequisitionItems.Count == 0)
				parentOrder.RequisitionItems.Load();

			string unitOfMeasureIds = string.Join(",", parentOrder.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

			UnitOfMeasureCollection uomCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
			uomCollection.Load();

			// The shipment checked is this revision's cached ShipmentInCreation, which Approve may
			// have set to the parent's shipment. It is unbooked against the parent order.
			if (this.ShipmentInCreation.Exists || this.ShipmentInCreation.Load())
			{
				if (!this.ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, uomCollection, parentOrder, groupGid))
				{
					return false;
				}
			}

			StockQueueDocument document = new StockQueueDocument
			{
				CreatedOn = DateTime.UtcNow,
				ObjectId = parentOrder.Id,
				ObjectType = EntityType.StockRequisition,
				DocumentType = StockQueueDocument.InventoryDocumentType.PersonalRequisition,
				StockQueueAction = StockQueue.StockQueueAction.PersonalRequisitionCancel,
				IsMainDocument = false,
				GroupGID = groupGid
			};
			document.Save();

			// The delivery location comes from this revision's supply stock. The audit comment
			// also uses this revision's number, which Edit copied from the parent.
			Stock stock = new Stock(this.RequisitionFromStockId);
			stock.Load();

			DeliveryLocation deliveryLocation = new DeliveryLocation(stock.LocationId.Value);
			deliveryLocation.Load();

			foreach (StockRequisitionItem item in parentOrder.RequisitionItems)
			{
				UnitOfMeasure unitOfMeasure = uomCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();

				using (StockQueue stockQueue = new StockQueue(StockQueue.StockQueueAction.PersonalRequisitionCancel, parentOrder.RequisitionForStockId, parentOrder.RequisitionFromStockId, item.ItemId.Value, item.Quantity, unitOfMeasure.Id, item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure.BaseUnitOfMeasureId)
				{
					StockQueueDocumentId = document.Id,
					ObjectLineItemId = item.Id
				})
				{
					if (!stockQueue.Save())
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
						return false;
					}

					if (item.Distributions.Count == 0)
					{
						item.Distributions.Load();
					}

					foreach (StockRequisitionItemDistribution itemItemAccount in item.Distributions)
					{
						StockQueueDistribution stockQueueDist = new StockQueueDistribution()
						{
							StockQueueId = stockQueue.Id,
							DepartmentId = parentOrder.DepartmentId,
							UserId = ((User)User.CurrentUser).Id,
							UserName = ((User)User.CurrentUser).FullName,
							LocationSectionId = itemItemAccount.LocationSectionId.Value,
							FromItemAccountId = itemItemAccount.ItemAccountId,
							BaseUOMQuantity = itemItemAccount.Quantity * unitOfMeasure.RateOfConversion,
							Quantity = itemItemAccount.Quantity,
							BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
							UnitOfMeasureId = unitOfMeasure.Id,
							EventId = (int)StockAuditTrail.StockRequisitionEvent.PersonalRequisitionCancel,
							EventDate = DateTime.UtcNow,
							EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PersonalRequisitionCancel"), itemItemAccount.Quantity, deliveryLocation.Name, this.RequisitionNumber)
						};

						if (!stockQueueDist.Save())
						{
							validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Queues the stock movements for an authorised requisition, one document with one queue
		/// line for each item. A revision that is Unsent first queues a reversal of its parent
		/// under a new group GUID. Its own document then joins that group, so both are handled
		/// together. The action is ApproveEdit for a revision and ApproveAdd otherwise.
		/// </summary>
		protected override bool PostApproveEnqueue(ref List<string> validationMessages)
		{
			if (RequisitionItems.Count == 0)
				RequisitionItems.Load();

			Guid? groupGid = Guid.NewGuid();

			// The parent is reversed only when the revision is Unsent, meaning no stock has been
			// sent on the carried-over lines.
			if (this.Status == StockRequisitionStatus.Unsent && this.EditParentId.HasValue)
			{
				if (!this.ParentRequisition.Exists)
					this.ParentRequisition.Load();

				if (!CancelParentEnqueue(ref validationMessages, this.ParentRequisition, groupGid))
				{
					return false;
				}
			}

			string unitOfMeasureIds = string.Join(",", this.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

			UnitOfMeasureCollection uomCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
			uomCollection.Load();

			StockQueueDocument document = new StockQueueDocument
			{
				CreatedOn = DateTime.UtcNow,
				ObjectId = this.Id,
				ObjectType = EntityType.StockRequisition,
				DocumentType = StockQueueDocument.InventoryDocumentType.PersonalRequisition,
				GroupGID = (this.Status == StockRequisitionStatus.Unsent && this.EditParentId.HasValue) ? groupGid : null,
				StockQueueAction = this.EditParentId != null ? StockQueue.StockQueueAction.PersonalRequisitionApproveEdit : StockQueue.StockQueueAction.PersonalRequisitionApproveAdd,
				IsMainDocument = true
			};
			document.Save();

			foreach (StockRequisitionItem item in this.RequisitionItems)
			{
				UnitOfMeasure unitOfMeasure = uomCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();

				using (StockQueue stockQueue = new StockQueue(EditParentId != null ? StockQueue.StockQueueAction.PersonalRequisitionApproveEdit : StockQueue.StockQueueAction.PersonalRequisitionApproveAdd, this.RequisitionForStockId, this.RequisitionFromStockId, item.ItemId.Value, item.Quantity, unitOfMeasure.Id, item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure.BaseUnitOfMeasureId)
				{
					StockQueueDocumentId = document.Id,
					ObjectLineItemId = item.Id,
					StockRequisitionItemId = item.Id,
					StockRequisitionId = this.Id
				})
				{
					if (!stockQueue.Save())
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
						return false;
					}

					if (item.Distributions.Count == 0)
					{
						item.Distributions.Load();
					}

					// The supply stock and its delivery location are loaded again for each item,
					// only to name the location in the audit comments.
					Stock stock = new Stock(this.RequisitionFromStockId);
					stock.Load();
					DeliveryLocation deliveryLocation = new DeliveryLocation(stock.LocationId.Value);
					deliveryLocation.Load();

					foreach (StockRequisitionItemDistribution itemItemAccount in item.Distributions)
					{
						StockQueueDistribution stockQueueDist = new StockQueueDistribution()
						{
							StockQueueId = stockQueue.Id,
							DepartmentId = this.DepartmentId,
							UserId = ((User)User.CurrentUser).Id,
							UserName = ((User)User.CurrentUser).FullName,
							LocationSectionId = itemItemAccount.LocationSectionId.Value,
							FromItemAccountId = itemItemAccount.ItemAccountId,
							BaseUOMQuantity = itemItemAccount.Quantity * unitOfMeasure.RateOfConversion,
							Quantity = itemItemAccount.Quantity,
							BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
							UnitOfMeasureId = unitOfMeasure.Id,
							EventId = (int)StockAuditTrail.StockRequisitionEvent.PersonalRequisitionApprove,
							EventDate = DateTime.UtcNow,
							EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PersonalRequisitionApprove"), itemItemAccount.Quantity, deliveryLocation.Name, this.RequisitionNumber)
						};

						if (!stockQueueDist.Save())
						{
							validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// When the requisition is cancelled, an existing shipment in creation is marked Historic
		/// and its queue status is set to Pending. The getter call on the left of the condition
		/// fills the backing field that the right side then loads.
		/// </summary>
		protected override void CancelChangeStatus()
		{
			if (this.ShipmentInCreation.Exists || this.shipmentInCreation.Load())
			{
				ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
				ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
				ShipmentInCreation.Update();
			}
		}
	}
}
