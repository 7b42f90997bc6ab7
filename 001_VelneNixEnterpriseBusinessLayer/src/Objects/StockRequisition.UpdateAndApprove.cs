/*
 * Saves edits to a stock requisition and moves it through its approval rule, each inside its own
 * database transaction. Update checks that the item total still matches the header total. It then
 * reloads the stored copy to sort the current items into removed, added and edited sets, adjusts
 * stock, and writes the header, audit trail, items and attribute values. Approve checks the
 * status, any earlier approval and the rights for the current rule step, then records the user's
 * approval. On the last approval of the last step it finalizes the requisition; otherwise it
 * forwards the requisition and may advance the step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	/// <summary>
	/// Represents the StockRequisition object.
	/// </summary>
	public partial class StockRequisition : ShAuditBase,
	                                        ISinglePrimaryKeyEntity,
	                                        IApprovable,
	                                        IAttributeContainer
	{
		#region Methods

		/// <summary>
		/// Updates a entity on the data store.
		/// </summary>
		public virtual bool Update(out List<string> validationMessages)
		{
			validationMessages = new List<string>();
			var currentUser = (User) User.CurrentUser;
			if (!Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return false;
			}

			// The item totals are summed, formatted with the configured decimal format and parsed
			// back, so the sum is rounded the way displayed values are before it is compared. For
			// example, with a format that keeps two decimals, items of 10.004 and 2.5 sum to
			// 12.504, which becomes 12.50. That equals a RequisitionTotal of 12.5, because decimal
			// equality ignores trailing zeros. Both the formatting and the parsing use the current
			// culture.
			var totalBeforeChanges = decimal.Parse(RequisitionItems.Select(item => item.Total)
			                                                       .Sum()
			                                                       .ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat));
			// A mismatch means the items and the header total disagree, so nothing is written and
			// the call fails before any transaction is opened.
			if (!totalBeforeChanges.Equals(RequisitionTotal))
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Update_Error_Message"));
				return false;
			}

			// A fresh instance is loaded from the data store by Id so that the stored items can be
			// compared with the edited ones in memory. If the row is gone, the update stops here.
			var stockRequisitionInternal = new StockRequisition(Id);
			var exists = stockRequisitionInternal.Load();
			if (!exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return false;
			}

			stockRequisitionInternal.RequisitionItems.Load();
			// Removals are stored items with no primary-key match among the edited items, taken
			// from the stored collection. These three LINQ queries are deferred, so they are
			// evaluated only when enumerated, and again at each enumeration.
			var itemsToRemove = stockRequisitionInternal.RequisitionItems
			                                            .Except(this.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
			// Additions are edited items whose UniqueId finds nothing in the stored collection's
			// indexer; the null comparison treats such items as not yet stored.
			var itemsToAdd = this.RequisitionItems.Where(item => stockRequisitionInternal.RequisitionItems[item.UniqueId] == null);
			// Intersect yields elements of the first sequence, so the edits are the caller's own
			// item objects that also exist in the store, matched by primary key.
			var itemsToEdit = this.RequisitionItems.Intersect(stockRequisitionInternal.RequisitionItems,
			                                                  new StockRequisitionItem.PrimaryEqualityComparer());
			using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// SetStockInfo may add its own messages to the shared list; a generic save
					// error is appended after them.
					if (!SetStockInfo(ref validationMessages))
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
						context.Transaction.Rollback();
						return false;
					}

					var stockItems = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
					stockItems.Load();


					// Goods intake requisitions skip the stock item adjustment. Other types pass
					// the stored stock ids, so stock is reconciled against the values held before
					// this edit.
					if (Type != StockRequisitionType.GoodsIntake)
						if (!UpdateStockItems(itemsToRemove, itemsToAdd, itemsToEdit, stockRequisitionInternal,
						                      stockRequisitionInternal.RequisitionForStockId,
						                      stockRequisitionInternal.RequisitionFromStockId, ref validationMessages))
						{
							context.Transaction.Rollback();
							return false;
						}

					// For personal requisitions, the requester's name and email are copied onto
					// this record from the loaded user, so the header written next carries them.
					if (type == StockRequisitionType.Personal)
					{
						RequestedBy.Load();
						requestedFirstName = RequestedBy.FirstName;
						requestedLastName = RequestedBy.LastName;
						requestedEmail = RequestedBy.Email;
					}

					// The header is written before the item loops, and all of it shares one
					// transaction, so a later item failure also undoes this write.
					Update();

					using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
					                                                                              Id,
					                                                                              RequestedById,
					                                                                              currentUser.FullName,
					                                                                              null,
					                                                                              StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
					                                                                              string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), currentUser.FullName)))
					{
						auditTrail.Save();
					}

					// Stored items the caller dropped are deleted first; a failed delete rolls
					// back everything, including the header update.
					foreach (var item in itemsToRemove)
						if (!item.Delete())
						{
							context.Transaction.Rollback();
							return false;
						}

					foreach (var item in itemsToAdd)
					{
						item.StockRequisitionId = Id;
						// Personal and department requisitions save new items against the supply
						// location; all other types save against the delivery location.
						var on = Type == StockRequisitionType.Personal || Type == StockRequisitionType.Department
							         ? SupplyLocation
							         : DeliveryLocation;
						if (!item.Save(RequisitionNumber, on))
						{
							context.Transaction.Rollback();
							return false;
						}
					}

					// Edited items take DateAuthorized, PreviousRevisionId, QuantitySent and
					// QuantityReceived from the stored copy. Whatever the caller's object holds
					// for these fields is overwritten, and only its other fields reach the store.
					foreach (var item in itemsToEdit)
					{
						// First throws when no stored item has this Id; the catch below turns that
						// into a rollback and a false result.
						var rItem = stockRequisitionInternal.RequisitionItems.First(item1 => item1.Id == item.Id);
						item.DateAuthorized = rItem.DateAuthorized;
						item.PreviousRevisionId = rItem.PreviousRevisionId;
						item.QuantitySent = rItem.QuantitySent;
						item.QuantityReceived = rItem.QuantityReceived;
						item.StockRequisitionId = Id;
						if (!item.Update())
						{
							context.Transaction.Rollback();
							return false;
						}
					}
					// Attribute values are stored one at a time: a value with Id 0 has never been
					// stored and is inserted, and any other value is updated in place.
					foreach (var attribute in this.Attributes)
					{
						ShSlAttribute attValue = (ShSlAttribute)attribute;
						foreach (ShSlAttributeValue value in attValue.GetValues(false))
						{
							var newValue = (ShAttributeValue)value;
							if (newValue.Id == 0)
								newValue.Save();
							else
								newValue.Update();
						}
					}

					// Nothing is committed until every step above has succeeded; each failure path
					// before this point rolls back and returns false.
					context.Transaction.Commit();
				}
				catch (Exception ex)
				{
					// Any exception rolls back the whole update, adds a generic model error
					// message and is logged.
					context.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return false;
				}

				return true;
			}

		}
		/// <summary>
		/// Approves an entity.
		/// </summary>
		public virtual ApproveValidationResult Approve(out List<String> validationMessages)
		{
			validationMessages = new List<string>();
			if (!Exists)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
				return ApproveValidationResult.Error;
			}

			User user = (User) User.CurrentUser;
			// Only requisitions already forwarded or still in the initial requisition status can
			// be approved; any other status returns StatusNotCorrect without touching the store.
			if (Status != StockRequisitionStatus.Forwarded &&
			    Status != StockRequisitionStatus.StockRequisition)
			{
				validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
				return ApproveValidationResult.StatusNotCorrect;
			}

			StockItemCollection stockItems =
				new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
			stockItems.Load();

			// With no current step, the first step of the rule is fetched and kept on the entity;
			// if the rule yields no step, approval cannot proceed.
			if (CurrentApprovalRuleStep == null)
			{
				CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
				if (CurrentApprovalRuleStep == null)
				{
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
					return ApproveValidationResult.Error;
				}
			}

			// The check for an earlier approval by this user needs the stored approvals loaded.
			Approvals.Load();
			if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
			{
				// A user counts as having already approved when they hold an Approved record on
				// the current step and no Forwarded record on it. For example, an Approved record
				// on step 3 alone gives AlreadyApproved. If the user also has a Forwarded record
				// on step 3, the call continues, and that record is later promoted to Approved.
				if (Approvals.Where(
				                    x => x.UserId == user.Id &&
				                         x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
				                         x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any() &&
				    !Approvals.Where(
				                     x => x.UserId == user.Id &&
				                          x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
				                          x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
				{
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
					return ApproveValidationResult.AlreadyApproved;
				}
			}

			// Material and Capital steps use the step-specific rights check and Generic steps use
			// the general one. Any other step type passes with no rights check.
			switch (CurrentApprovalRuleStep.StepType)
			{
				case ApprovalRule.ApprovalRuleType.Material:
				case ApprovalRule.ApprovalRuleType.Capital:
					if (!CanApproveSpecific(CurrentApprovalRuleStep.StepType))
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
						return ApproveValidationResult.HasNoApprovalRights;
					}

					break;
				case ApprovalRule.ApprovalRuleType.Generic:
					if (!CanApprove())
					{
						validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
						return ApproveValidationResult.HasNoApprovalRights;
					}

					break;
			}
			// All writes of the approval share this transaction, and the catch rolls it back on
			// any exception.
			using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// The result is kept on the instance, so the branch choice, the audit trail
					// and the step advance below all use the same value.
					isLastApprovalInStep = CheckIsLastApprovalInStep();
					// The requisition is finalized only when this is the last approval of the
					// current step and that step is the last in the rule. Otherwise the else
					// branch records the approval and forwards the requisition.
					if (this.CheckIsLastStepInApprovalRule() && isLastApprovalInStep)
					{
						// Only a requisition that is not an edit (no EditParentId) generates a
						// group number. GenerateGroupNumber replaces validationMessages through
						// its out parameter, and an empty result returns Error.
						if (EditParentId == null)
						{
							GroupNumber = GenerateGroupNumber(out validationMessages);
							if (string.IsNullOrEmpty(groupNumber))
								return ApproveValidationResult.Error;
						}

						if (CurrentApprovalRuleStep == null)
							CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
						// Items are loaded only when the in-memory collection is empty, so items
						// already present are stamped as they are.
						if (RequisitionItems.Count() == 0)
							RequisitionItems.Load();

						// For an edit, item distributions are duplicated before the items are
						// stamped; this call also replaces validationMessages through its out
						// parameter.
						if (EditParentId != null)
						{
							if (!DuplicateStockRequisitionItemDistributions(out validationMessages))
							{
								context.Transaction.Rollback();
								return ApproveValidationResult.Error;
							}
						}

						// Each item gets the approval time as DateAuthorized and is written
						// straight away.
						foreach (var requisitionItem in RequisitionItems)
						{
							requisitionItem.DateAuthorized = DateTime.Now;
							requisitionItem.Update();
						}

						// The header is marked current, stamped with the approving user, given its
						// status by DetermineStatus and written before the parent is retired.
						EditStatus = StockRequisitionEditStatus.Current;
						SetAuthorizedBy(user);
						DetermineStatus();
						Update();
						List<string> outString = null;
						// For an edit, the parent is loaded, its pending-change link cleared and
						// its status set to Historic. Revisions are then updated and the parent's
						// entity directory is copied to this requisition. If the parent cannot be
						// loaded, these steps are skipped without error.
						if (EditParentId != null)
						{
							var parentOrder = new StockRequisition((int) EditParentId);
							var loaded = parentOrder.Load();
							if (loaded)
							{
								parentOrder.EditPendingChangeId = null;
								parentOrder.Status = StockRequisitionStatus.Historic;
								parentOrder.Update();
								ExStockRequisition.UpdateRevisions(this);
								CopyFromParentToEntityDirectory(parentOrder, out outString, false);
							}
						}

						// The user's approval is recorded in one of two ways. An existing
						// Forwarded record of theirs on the current step is promoted to Approved;
						// otherwise a new Approved record is saved for that step.
						StockRequisitionApproval authorization;
						if (CurrentApprovalRuleStep == null)
						{
							var nextApprovalRule = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
							authorization = new StockRequisitionApproval
							                {
								                StockRequisitionId = Id,
								                ApplicationId = 2,
								                Status = StockRequisitionApproval.ApprovalStatus.Approved,
								                ApprovalRuleStepId = nextApprovalRule.Id,
								                UserId = User.CurrentUser.Id,
								                ApprovalType = nextApprovalRule.StepType,
								                Date = DateTime.Now
							                };
							authorization.Save();
						}
						else
						{
							authorization = Approvals.Where(
							                                x => x.UserId == User.CurrentUser.Id &&
							                                     x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
							                                     x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded
							                                ).FirstOrDefault();
							if (authorization != null)
							{
								if (!authorization.Exists)
									authorization.Load();
								authorization.Status = StockRequisitionApproval.ApprovalStatus.Approved;
								authorization.Update();
							}
							else
							{
								authorization = new StockRequisitionApproval
								                {
									                StockRequisitionId = Id,
									                ApplicationId = 2,
									                Status = StockRequisitionApproval.ApprovalStatus.Approved,
									                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
									                UserId = User.CurrentUser.Id,
									                ApprovalType = CurrentApprovalRuleStep.StepType,
									                Date = DateTime.Now
								                };
								authorization.Save();
							}
						}

						// The rule is loaded before the trail text is built;
						// ApprovalProcessAuditTrail returns that text through trail.
						CurrentApprovalRuleStep.ApprovalRule.Load();
						string trail = string.Empty;
						ApprovalProcessAuditTrail(authorization, this.CheckIsLastStepInApprovalRule() && isLastApprovalInStep,
						                          false, false, out trail);

						// The audit event is Approved for a requisition that is not an edit, and
						// PendingChangesApproved for an edit with a parent.
						using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null, EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved, trail))
						{
							auditTrail.Save();
						}

						// Forwarded records of other users on this step are archived once the step
						// is complete. ToList snapshots the matches before each record is updated.
						foreach (var reqData in Approvals.Where(
						                                        x => x.UserId != User.CurrentUser.Id &&
						                                             x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
						                                             x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded
						                                        ).ToList())
						{
							reqData.Status = StockRequisitionApproval.ApprovalStatus.Archived;
							reqData.Update();
						}

						// Authorize signals final approval, as distinct from Success, which the
						// other branch returns for an intermediate approval.
						context.Transaction.Commit();
						return ApproveValidationResult.Authorize;
					}
					else
					{
						// For an intermediate approval, the approval record is written the same
						// way as in the final branch.
						StockRequisitionApproval authorization;
						if (CurrentApprovalRuleStep == null)
						{
							var nextApprovalRule = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
							authorization = new StockRequisitionApproval
							                {
								                StockRequisitionId = Id,
								                ApplicationId = 2,
								                Status = StockRequisitionApproval.ApprovalStatus.Approved,
								                ApprovalRuleStepId = nextApprovalRule.Id,
								                UserId = User.CurrentUser.Id,
								                ApprovalType = nextApprovalRule.StepType,
								                Date = DateTime.Now
							                };
							authorization.Save();
						}
						else
						{
							authorization = Approvals.Where(
							                                x => x.UserId == User.CurrentUser.Id &&
							                                     x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
							                                     x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded
							                                ).FirstOrDefault();
							if (authorization != null)
							{
								if (!authorization.Exists)
									authorization.Load();
								authorization.Status = StockRequisitionApproval.ApprovalStatus.Approved;
								authorization.Update();
							}
							else
							{
								authorization = new StockRequisitionApproval
								                {
									                StockRequisitionId = Id,
									                ApplicationId = 2,
									                Status = StockRequisitionApproval.ApprovalStatus.Approved,
									                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
									                UserId = User.CurrentUser.Id,
									                ApprovalType = CurrentApprovalRuleStep.StepType,
									                Date = DateTime.Now
								                };
								authorization.Save();
							}
						}
						if (RequisitionItems.Count() == 0)
							RequisitionItems.Load();
						// The status becomes Forwarded while the requisition still waits on
						// further approvals.
						if (Status != StockRequisitionStatus.Forwarded)
							Status = StockRequisitionStatus.Forwarded;
						// An edit is refused when CanView on the loaded parent is false. The
						// rollback then also undoes the approval record saved above.
						if(EditParentId != null)
						{
							StockRequisition parentOrder = new StockRequisition((int)EditParentId);
							var loaded = parentOrder.Load();
							if (loaded)
							{
								if (!parentOrder.CanView())
								{
									context.Transaction.Rollback();
									validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoViewPermissionsOnParentOrder_Message"));
									return ApproveValidationResult.Error;
								}
							}
						}
						CurrentApprovalRuleStep.ApprovalRule.Load();
						string trail = string.Empty;
						// When the approval record has AsProxyOf set, the trail is built with the
						// proxy flag true. Both cases save the same audit event type.
						if (authorization.AsProxyOf == null)
						{
							ApprovalProcessAuditTrail(authorization, this.CheckIsLastStepInApprovalRule() && isLastApprovalInStep,
							                          false, false, out trail);
							using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, user.Id,
								       user.FullName, null, EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved,
								       trail))
							{
								auditTrail.Save();
							}
						}
						else
						{
							ApprovalProcessAuditTrail(authorization, this.CheckIsLastStepInApprovalRule() && isLastApprovalInStep,
							                          false, true, out trail);
							using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, user.Id,
								       user.FullName, null, EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved,
								       trail))
							{
								auditTrail.Save();
							}
						}

						// Other users' Forwarded records on this step are archived only when this
						// approval closes the step.
						if (isLastApprovalInStep)
						{
							foreach (var reqApproval in Approvals.Where(
						                                            x =>
						                                                x.UserId != User.CurrentUser.Id &&
						                                                x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
						                                                x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
							{
								reqApproval.Status = StockRequisitionApproval.ApprovalStatus.Archived;
								reqApproval.Update();
							}
						}

						// The step advances once it is complete. For example, if
						// CheckIsLastApprovalInStep reports only the third of three approvals as
						// last, the first two calls keep the step and the third moves to the one
						// GetNextApprovalRuleStep returns.
						if (isLastApprovalInStep || CurrentApprovalRuleStep == null)
						{
							CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
						}

						// The header, with its new status and step, is written last inside the
						// transaction.
						Update();

						context.Transaction.Commit();
						return ApproveValidationResult.Success;
					}
				}
				catch (Exception ex)
				{
					// Any exception rolls back every write of the approval, adds an error message,
					// is logged and returns Error.
					context.Transaction.Rollback();
					validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
					StaticProxy.Logger.Log(ex);
					return ApproveValidationResult.Error;
				}
			}
		}
		#endregion Methods
	}
}
