/*
 * Builds readable audit entries for a User by comparing this instance with a second User built
 * from the same Id and loaded again, then saves each non-empty result as an ShAuditTrail.
 * CreateAccountUpdateAuditTrail compares the account's three limits and the per-department limits,
 * and CreateUserAlertAuditTrail compares the BCC alert rules. Both append semicolon-terminated
 * fragments to the shared AuditMessage, copy that text onto LastAuditTrailMessage, try to save it
 * when auditing is enabled, and reset AuditMessage to null. Differences are found only while the
 * loaded copy still differs from this instance's current values.
 */
using Newtonsoft.Json;
using OtpNet;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class User : ShAuditBase, IUser, IGroup
    {
        #region AuditTrail
        /// <summary>
        /// Logs changes to the account limits and department limits, appending a localized error to
        /// validationMessages if the save fails. The list is only appended to, never cleared.
        /// </summary>
        private void CreateAccountUpdateAuditTrail(List<string> validationMessages)
        {
            // One configured decimal format is used for every limit value written to the message,
            // so old and new values print the same way.
            String decimalFormat = ShConfigurationManager.Instance.Formatting.DecimalFormat;

            // The comparison baseline is a separate User with the same Id. It is loaded fresh
            // rather than taken from this instance, whose values may already have been edited.
            User originalObject = new User(this.Id);

            originalObject.Load();
            // Account and LimitsByDepartments are loaded explicitly because the diff below reads
            // both on the baseline.
            originalObject.Account.Load();
            originalObject.LimitsByDepartments.Load();
            // Placeholder {2} is the old value and {1} the new one. With name "Transaction limit",
            // new 1500 and old 1000, the fragment reads "Transaction limit = [1000] <changed-to
            // text> [1500];".
            String message = String.Concat("{0} = [{2}] ", StaticProxy.Local.GetString("Admin", "AuditTrail_ChangedTo_Text"), " [{1}];");

            // Both methods hand AuditAction to the ShAuditTrail they create.
            // CreateUserAlertAuditTrail does not set it, so it reuses whatever value is current
            // when it runs.
            this.AuditAction = AuditableAction.Update;
            if (this.Account.TransactionLimit != originalObject.Account.TransactionLimit
                || this.Account.PeriodicLimit != originalObject.Account.PeriodicLimit
                || this.Account.LowerLimit != originalObject.Account.LowerLimit)
            {
                // This is an assignment, so it replaces any text already in AuditMessage. The
                // department sections below only append to it.
                this.AuditMessage = $"{StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_Update_Message")};";

                // Each limit that differs gets its own fragment. The ?. operators leave an empty
                // bracket when a limit is null rather than throwing.
                if (this.Account.TransactionLimit != originalObject.Account.TransactionLimit)
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, String.Format(
                        message,
                        StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_TransactionLimit_DisplayName"),
                        this.Account.TransactionLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat),
                        originalObject.Account.TransactionLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));

                if (this.Account.PeriodicLimit != originalObject.Account.PeriodicLimit)
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, String.Format(
                        message,
                        StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_PeriodicLimit_DisplayName"),
                        this.Account.PeriodicLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat),
                        originalObject.Account.PeriodicLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));

                if (this.Account.LowerLimit != originalObject.Account.LowerLimit)
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, String.Format(
                        message,
                        StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_LowerLimit_DisplayName"),
                        this.Account.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat),
                        originalObject.Account.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)));
            }

            // Department rows are matched by DepartmentId only. These queries are deferred, so
            // they are evaluated when the loops below enumerate them.
            var oldAccountDepartmentIds = originalObject.LimitsByDepartments.Select(l => l.DepartmentId);
            var newAccountDepartmentIds = this.LimitsByDepartments.Select(l => l.DepartmentId);
            var createdAccountDepartmentLimits = this.LimitsByDepartments.Where(l => !oldAccountDepartmentIds.Contains(l.DepartmentId));
            // A row is treated as updated only if its DepartmentId also exists in the baseline and
            // its Exists flag is true. Rows failing the Exists check are not reported as updated.
            var updatedAccountDepartmentLimits = this.LimitsByDepartments.Where(l => oldAccountDepartmentIds.Contains(l.DepartmentId)).Where(l => l.Exists);
            // Baseline rows whose DepartmentId no longer appears in this instance are reported as
            // deletions.
            var deletedAccountDepartmentLimits = originalObject.LimitsByDepartments.Where(l => !newAccountDepartmentIds.Contains(l.DepartmentId));

            if (deletedAccountDepartmentLimits != null)
                foreach (var limitByDepartment in deletedAccountDepartmentLimits)
                {
                    // The Department is loaded only to get the Name used in the message.
                    limitByDepartment.Department.Load();
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", "UserAccountByDepartmentAuditTrail_Delete_Message"), limitByDepartment.Department.Name)};");
                }

            if (createdAccountDepartmentLimits != null)
                foreach (var limitByDepartment in createdAccountDepartmentLimits)
                {
                    limitByDepartment.Department.Load();

                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", "UserAccountByDepartmentAuditTrail_Create_Message"), limitByDepartment.Department.Name)};");
                    // A created row has no previous values, so the fragment prints "Name =
                    // [value];" for each of the three limits instead of the changed-to template.
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_TransactionLimit_DisplayName")} = [{limitByDepartment.TransactionLimit.ConvertToFormatedNumberAtViewPage(decimalFormat)}];");
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_PeriodicLimit_DisplayName")} = [{limitByDepartment.PeriodicLimit.ConvertToFormatedNumberAtViewPage(decimalFormat)}];");
                    // LowerLimit uses ?. here and in the update branch, so a null lower limit
                    // prints as empty brackets. The other two limits are formatted directly.
                    this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_LowerLimit_DisplayName")} = [{limitByDepartment.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat)}];");
                }

            if (updatedAccountDepartmentLimits != null)
                foreach (var limitByDepartment in updatedAccountDepartmentLimits)
                {
                    // The row's DepartmentId was taken from the baseline set, so a match exists.
                    // If two baseline rows share a DepartmentId, only the first is compared.
                    var oldLimitByDepartment = originalObject.LimitsByDepartments.Where(l => l.DepartmentId == limitByDepartment.DepartmentId).FirstOrDefault();

                    // Unchanged department rows produce no fragment at all, including no header.
                    if (oldLimitByDepartment.TransactionLimit != limitByDepartment.TransactionLimit || oldLimitByDepartment.PeriodicLimit != limitByDepartment.PeriodicLimit
                        || oldLimitByDepartment.LowerLimit != limitByDepartment.LowerLimit)
                    {
                        limitByDepartment.Department.Load();
                        this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", "UserAccountByDepartmentAuditTrail_Update_Message"), limitByDepartment.Department.Name)};");

                        // The template already ends in ';', so no separator is added here, unlike
                        // the create and delete fragments.
                        if (limitByDepartment.TransactionLimit != oldLimitByDepartment.TransactionLimit)
                            this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(message, StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_TransactionLimit_DisplayName"), limitByDepartment.TransactionLimit.ConvertToFormatedNumberAtViewPage(decimalFormat), oldLimitByDepartment.TransactionLimit.ConvertToFormatedNumberAtViewPage(decimalFormat))}");

                        if (limitByDepartment.PeriodicLimit != oldLimitByDepartment.PeriodicLimit)
                            this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(message, StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_PeriodicLimit_DisplayName"), limitByDepartment.PeriodicLimit.ConvertToFormatedNumberAtViewPage(decimalFormat), oldLimitByDepartment.PeriodicLimit.ConvertToFormatedNumberAtViewPage(decimalFormat))}");

                        if (limitByDepartment.LowerLimit != oldLimitByDepartment.LowerLimit)
                            this.AuditMessage = String.Format("{0}{1}", this.AuditMessage, $"{String.Format(message, StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_LowerLimit_DisplayName"), limitByDepartment.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat), oldLimitByDepartment.LowerLimit?.ConvertToFormatedNumberAtViewPage(decimalFormat))}");
                    }
                }

            // LastAuditTrailMessage accumulates across calls. For example, "A;" followed by "B;"
            // becomes "A;;B;", because the join adds ';' after the first message's own trailing
            // ';'.
            if (!String.IsNullOrWhiteSpace(this.AuditMessage))
            {
                if (String.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                {
                    this.LastAuditTrailMessage = this.AuditMessage;
                }
                else
                {
                    this.LastAuditTrailMessage = String.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                }
            }
            if (!String.IsNullOrWhiteSpace(this.AuditMessage))
            {
                ShAuditTrail auditTrail = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);
                // When auditing is disabled, Save is skipped because of short-circuit evaluation
                // and no error is added. The message is still cleared below.
                if (this.IsAuditTrailEnabled && (!auditTrail.Save()))
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_Error_Message"));
                }
                // Clearing AuditMessage keeps this entry from being prefixed to the next audit
                // method's output on the same instance.
                this.AuditMessage = null;
            }
        }

        /// <summary>
        /// Logs which BCC email alert rules were added or removed, comparing BccRights.Details
        /// against the rules loaded again for this user's Id.
        /// </summary>
        private void CreateUserAlertAuditTrail(List<string> validationMessages)
        {
            // The baseline header is loaded by the user filter with this instance's Id. Its
            // Details may be null, and that case is handled separately below.
            UserBccEmailHeader oldBccRigts = new UserBccEmailHeader(UserBccEmailHeader.Filter.ByUser, Id);
            oldBccRigts.Load();
            if (oldBccRigts.Details != null)
                oldBccRigts.Details.Load();

            String message = String.Concat("{0} = [{2}] ", StaticProxy.Local.GetString("Admin", "AuditTrail_ChangedTo_Text"), " [{1}];");

            IEnumerable<UserBccEmailDetail> NewDetails = null;
            // A rule's identity is the triple of Email, EventId and ObjectType. Changing any part
            // of a rule shows up as one deletion plus one creation, never as an update.
            if (oldBccRigts.Details != null)
            {
                //Select Id and field Bdc Alerts rules that has been created (compare with previus records) 
                NewDetails = BccRights.Details.Where(a => !oldBccRigts.Details.Any(o => o.Email == a.Email
                                                                                          && o.EventId == a.EventId
                                                                                          && o.ObjectType == a.ObjectType
                                                                                 ));
            }
            else
            {
                // With no stored details, every current rule is reported as created.
                NewDetails = BccRights.Details;
            }
            //Select Id and field Bdc Alerts rules that has been deleted (compare with actual records) 
            IEnumerable<UserBccEmailDetail> oldDetails = null;
            // oldDetails stays null when there is no baseline, so no deletions are reported.
            if (oldBccRigts.Details != null)
            {
                oldDetails = oldBccRigts.Details.Where(a => !BccRights.Details.Any(o => o.Email == a.Email
                                                                                 && o.EventId == a.EventId
                                                                                 && o.ObjectType == a.ObjectType
                                                                        ));
            }

            if (oldDetails != null)
            {
                foreach (var oldDetail in oldDetails)
                {
                    string displayName = "UserAlertAuditTrail_Delete_Message";

                    // EventId is read through the notification-event enum that matches the object
                    // type, so it can be localized. Object types outside these four cases add
                    // nothing to the message. For a handled type, EventId must have a value, or
                    // .Value throws.
                    switch ((Permission.PermissionObjectType)oldDetail.ObjectType)
                    {
                        case Permission.PermissionObjectType.PurchaseRequisitionInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), oldDetail.Email, ((Permission.PermissionObjectType)oldDetail.ObjectType).ToLocalizedString(), ((PurchaseRequestOrder.EmailNotificationEvent)oldDetail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.StockRequisitionInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), oldDetail.Email, ((Permission.PermissionObjectType)oldDetail.ObjectType).ToLocalizedString(), ((StockRequisition.EmailNotificationEvent)oldDetail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.FleetAssignmentInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), oldDetail.Email, ((Permission.PermissionObjectType)oldDetail.ObjectType).ToLocalizedString(), ((FleetAssignment.EmailNotificationEvent)oldDetail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.ImportFleetManagerFuelCost:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), oldDetail.Email, ((Permission.PermissionObjectType)oldDetail.ObjectType).ToLocalizedString(), ((FleetImport.EmailNotificationEvent)oldDetail.EventId.Value).ToLocalizedString())};");
                            break;
                    }
                }
            }
            // Creations are appended after deletions, so within one entry removed rules are always
            // listed first.
            if (NewDetails != null)
            {
                foreach (var detail in NewDetails)
                {
                    string displayName = "UserAlertAuditTrail_Create_Message";
                    switch ((Permission.PermissionObjectType)detail.ObjectType)
                    {
                        case Permission.PermissionObjectType.PurchaseRequisitionInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), detail.Email, ((Permission.PermissionObjectType)detail.ObjectType).ToLocalizedString(), ((PurchaseRequestOrder.EmailNotificationEvent)detail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.StockRequisitionInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), detail.Email, ((Permission.PermissionObjectType)detail.ObjectType).ToLocalizedString(), ((StockRequisition.EmailNotificationEvent)detail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.FleetAssignmentInstance:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), detail.Email, ((Permission.PermissionObjectType)detail.ObjectType).ToLocalizedString(), ((FleetAssignment.EmailNotificationEvent)detail.EventId.Value).ToLocalizedString())};");
                            break;
                        case Permission.PermissionObjectType.ImportFleetManagerFuelCost:
                            AuditMessage = String.Format("{0}{1}", AuditMessage, $"{String.Format(StaticProxy.Local.GetString("Admin", displayName), detail.Email, ((Permission.PermissionObjectType)detail.ObjectType).ToLocalizedString(), ((FleetImport.EmailNotificationEvent)detail.EventId.Value).ToLocalizedString())};");
                            break;
                    }
                }
            }
            // LastAuditTrailMessage is joined with ';' exactly as in
            // CreateAccountUpdateAuditTrail.
            if (!String.IsNullOrWhiteSpace(this.AuditMessage))
            {
                if (String.IsNullOrWhiteSpace(this.LastAuditTrailMessage))
                {
                    this.LastAuditTrailMessage = this.AuditMessage;
                }
                else
                {
                    this.LastAuditTrailMessage = String.Format("{0};{1}", this.LastAuditTrailMessage, this.AuditMessage);
                }
            }
            if (!String.IsNullOrWhiteSpace(this.AuditMessage))
            {
                ShAuditTrail auditTrail = new ShAuditTrail(this, this.AuditMessage, this.AuditAction);
                if (this.IsAuditTrailEnabled && (!auditTrail.Save()))
                {
                    // A failed save reports the same localized error key used by the account audit
                    // method.
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "UserAccountAuditTrail_Error_Message"));
                }
                // AuditMessage is reset so later audit calls on this instance start from an empty
                // message.
                this.AuditMessage = null;
            }
        }
        #endregion
    }
}
