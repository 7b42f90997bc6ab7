using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Object Business Layer: 'Enterprise.BusinessLayer.Objects.FleetImport'
    /// </summary>
    public class SlFleetImport : SlAuditBase<FleetImport>, ISinglePrimaryKeyEntity
    {

        #region Constants

        /// <summary>
        /// Defines the access URL for 'view' Import Forms.
        /// </summary>
        public const string IMPORT_VIEW_URL = "{0}/FleetImport/View/{1}";

        /// <summary>
        /// Defines the access URL for 'quick action' Import Forms.
        /// </summary>
        public const string IMPORT_QUICKACTION_URL = "{0}/Login/ActionLogin/{1}/5/{2}";

        /// <summary>
        /// Defines the Display Format for the Requisitioner Full Name:
        /// </summary>
        private const string FULL_NAME_FORMAT = "{0} {1}";

        #endregion

        #region Enums

        /// <summary>
        /// Defines filters for retrieving Fleet Import object(s).
        /// <para>Implements <seealso cref="FleetImport.Filter"/>.</para>
        /// </summary>
        public enum Filter { ByFleetImportNumber }

        #region Approval

        /// <summary>
        /// Defines possible result values for an Approve or Reject operation.
        /// <para>Implements <seealso cref="FleetImport.ApproveValidationResult"/>.</para>
        /// </summary>
        public enum ApproveValidationResult { AlreadyApproved, StatusNotCorrect, HasNoApprovalRights, Success, Approve, Authorize, Error }

        #endregion

        #region Statuses

        /// <summary>
        /// Defines available Import Statuses.
        /// <para>Implements <seealso cref="FleetImport.FleetImportStatus"/>.</para>
        /// </summary>
        public enum FleetImportStatus
        {
            /// <summary>
            /// The values are explicit and skip 4 to 6. Status passes them to and from the business
            /// layer unchanged, so renumbering a member changes the meaning of every status value
            /// already held there. A cast from 4, 5 or 6 yields a value with no member rather than
            /// an error.
            /// </summary>
            [Description("Fleet Import that has not been authorized.")]
            FleetImport = 1,
            [Description("Fleet Import that has been rejected by an authorising user.")]
            RejectedFleetImport = 2,
            [Description("Forwarded Fleet Import.")]
            Forwarded = 3,
            [Description("All requested goods have been received.")]
            Closed = 7,
            [Description("All requested goods have not been received but the user wants to mark the requistion as closed nonetheless")]
            ClosedIncomplete = 8,
            [Description("Requistions which have been cancelled.")]
            Cancelled = 9,
            /// <summary>
            /// This status member is separate from FleetImportEditStatus.Historic, which is carried
            /// by EditStatus. Each is set through its own property.
            /// </summary>
            [Description("Requistions that have been replaced by an edited requistion.")]
            Historic = 10,
            [Description("Edited Fleet Import.")]
            Edited = 11,
            [Description("Finalized Fleet Import.")]
            Imported = 12
        }

        /// <summary>
        /// Defines available Import Statuses.
        /// <para>Implements <seealso cref="FleetImport.FleetImportStatusGroup"/>.</para>
        /// </summary>
        public enum FleetImportStatusGroup { Open = 1, WaitingForApproval, Approved, EditedNotApproved, Closed, Cancelled, Rejected, Partial }

        #endregion

        #region Types

        /// <summary>
        /// Defines available Import Types.
        /// <para>Implements <seealso cref="FleetImport.FleetImportType"/>.</para>
        /// </summary>
        public enum FleetImportType
        {
            /// <summary>
            /// FuelCost takes 2 from the implicit increment. AvailableImportTypes casts configured
            /// integers to this enum, so the settings must hold these numbers, not the names.
            /// </summary>
            [Description("Import of Vehicle")]
            Vehicle = 1,
            [Description("Import of Fuel Cost")]
            FuelCost
        }

        /// <summary>
        /// Defines available Import Sub-Types.
        /// <para>Implements <seealso cref="FleetImport.FleetImportSubType"/>.</para>
        /// </summary>
        public enum FleetImportSubType
        {
            /// <summary>
            /// After Vehicle = 1, the five fuel-cost members take 2 to 6 in declaration order.
            /// Inserting or reordering a member shifts every later number. AvailableImportSubTypes
            /// casts configured integers by these numbers, so a configured 3 would then select a
            /// different sub-type.
            /// </summary>
            [Description("Import of Vehicle")]
            Vehicle = 1,
            [Description("Import of Fuel Cost - NORVERIO")]
            FuelCostNORVERIO,
            [Description("Import of Fuel Cost - PAC")]
            FuelCostPAC,
            [Description("Import of Fuel Cost - FENVIVIK")]
            FuelCostFENVIVIK,
            [Description("Import of Fuel Cost - DAS")]
            FuelCostDAS,
            [Description("Import of Fuel Cost - Voyager")]
            FuelCostVoyager
        }

        /// <summary>
        /// Defines available Import Edit Statuses.
        /// <para>Implements <seealso cref="FleetImport.FleetImportEditStatus"/>.</para>
        /// </summary>
        public enum FleetImportEditStatus
        {
            [Description("AA is the most recently edited. It will appear in searches.")]
            Current = 1,
            [Description("AA has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")]
            Pending = 2,
            [Description("AA has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")]
            Historic = 3,
            [Description("Pending AA has been rejected.")]
            Rejected = 4
        }

        /// <summary>
        /// EmergencyImport takes 2 from the implicit increment after RegularImport.
        /// </summary>
        public enum FleetImportReasonType
        {
            [Description("This is reason for normal imports")]
            RegularImport = 1,
            [Description("This is reason for emergency imports")]
            EmergencyImport
        }

        #endregion

        #region Email Notifications

        /// <summary>
        /// Defines available E-Mail Notification Event data transfer objects.
        /// <para>Implements <seealso cref="FleetImport.EmailNotificationEvent"/>.</para>
        /// </summary>
        public enum EmailNotificationEvent { All, FleetImportApproval, FleetImportAuthorisation }

        #endregion

        #endregion

        #region Properties

        #region Primitives

        /// <summary>
        /// Maintains 'id' field value.
        /// <para>Implements <seealso cref="FleetImport.Id"/>.</para>
        /// </summary>
        public int Id
        {
            // No setter; the key comes from the entity. The Get methods below read Target.Id and
            // treat 0 as an import that has no key yet.
            get { return Target.Id; }
        }

        /// <summary>
        /// Maintains 'import_number' field value.
        /// <para>Implements <seealso cref="FleetImport.ImportNumber"/>.</para>
        /// </summary>
        public string ImportNumber
        {
            get { return Target.ImportNumber; }
        }

        /// <summary>
        /// Maintains 'import_group_number' field value.
        /// <para>Implements <seealso cref="FleetImport.GroupNumber"/>.</para>
        /// </summary>
        public string GroupNumber
        {
            get { return Target.GroupNumber; }
        }


        /// <summary>
        /// Maintains 'import_status' field value.
        /// <para>Implements <seealso cref="FleetImport.Status"/>.</para>
        /// </summary>
        public FleetImportStatus Status
        {
            get { return (FleetImportStatus)Target.Status; }
            set { Target.Status = (FleetImport.FleetImportStatus)value; }
        }

        /// <summary>
        /// Maintains 'import_type' field value.
        /// <para>Implements <seealso cref="FleetImport.Type"/>.</para>
        /// </summary>
        public FleetImportType Type
        {
            get { return (FleetImportType)Target.Type; }
            set { Target.Type = (FleetImport.FleetImportType)value; }
        }

        /// <summary>
        /// Maintains 'import_sub_type' field value.
        /// <para>Implements <seealso cref="FleetImport.SubType"/>.</para>
        /// </summary>
        public FleetImportSubType SubType
        {
            get { return (FleetImportSubType)Target.SubType; }
            set { Target.SubType = (FleetImport.FleetImportSubType)value; }
        }

        /// <summary>
        /// Maintains 'file_name' field value.
        /// <para>Implements <seealso cref="FleetImport.FileName"/>.</para>
        /// </summary>
        public string FileName
        {
            get { return Target.FileName; }
            set { Target.FileName = value; }
        }

        /// <summary>
        /// Maintains 'import_revision_number' field value.
        /// <para>Implements <seealso cref="FleetImport.RevisionNumber"/>.</para>
        /// </summary>
        public int RevisionNumber
        {
            get { return Target.RevisionNumber; }
            set { Target.RevisionNumber = value; }
        }

        /// <summary>
        /// Maintains 'import_date' field value.
        /// <para>Implements <seealso cref="FleetImport.ImportDate"/>.</para>
        /// </summary>
        [Required]
        public DateTime ImportDate
        {
            get { return Target.ImportDate; }
            set { Target.ImportDate = value; }
        }

        /// <summary>
        /// Maintains 'import_requested_by' field value.
        /// <para>Implements <seealso cref="FleetImport.RequestedById"/>.</para>
        /// </summary>
        public int RequestedById
        {
            get { return Target.RequestedById; }
            set { Target.RequestedById = value; }
        }

        /// <summary>
        /// Maintains 'import_requested_by' User's first name value.
        /// <para>Implements <seealso cref="FleetImport.RequestedFirstName"/>.</para>
        /// </summary>
        public string RequestedFirstName
        {
            get { return Target.RequestedFirstName; }
        }

        /// <summary>
        /// Maintains 'import_requested_by' User's last name value.
        /// <para>Implements <seealso cref="FleetImport.RequestedLastName"/>.</para>
        /// </summary>
        public string RequestedLastName
        {
            get { return Target.RequestedLastName; }
        }

        /// <summary>
        /// Maintains value representing the full name of the person who requested the common importation.
        /// <para>Implements <seealso cref="FleetImport.RequestedByFullName"/>.</para>
        /// </summary>
        public string RequestedByFullName
        {
            // Joins first and last name with one space; "Ann" and "Lee" give "Ann Lee".
            // string.Format writes null arguments as empty text, so missing parts never throw.
            // Both parts null give a single space, never null or an empty string.
            get { return string.Format(FULL_NAME_FORMAT, Target.RequestedFirstName, Target.RequestedLastName); }
        }

        /// <summary>
        /// Maintains 'import_requested_by' User's email address.
        /// <para>Implements <seealso cref="FleetImport.RequestedEmail"/>.</para>
        /// </summary>
        public string RequestedEmail
        {
            get { return Target.RequestedEmail; }
        }

        /// <summary>
        /// Maintains 'import_requested_date' field value.
        /// <para>Implements <seealso cref="FleetImport.RequestedDate"/>.</para>
        /// </summary>
        public DateTime RequestedDate
        {
            get { return Target.RequestedDate; }
        }

        /// <summary>
        /// Maintains 'import_authorized_by' field value.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedById"/>.</para>
        /// </summary>
        public int? AuthorizedById
        {
            get { return Target.AuthorizedById; }
            set { Target.AuthorizedById = value; }
        }

        /// <summary>
        /// Maintains 'import_authorized_by' User's first name value.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedFirstName"/>.</para>
        /// </summary>
        public string AuthorizedFirstName
        {
            get { return Target.AuthorizedFirstName; }
        }

        /// <summary>
        /// Maintains 'import_authorized_by' User's last name value.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedLastName"/>.</para>
        /// </summary>
        public string AuthorizedLastName
        {
            get { return Target.AuthorizedLastName; }
        }

        /// <summary>
        /// Maintains value representing the full name of the person who authorized the common importation.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedByFullName"/>.</para>
        /// </summary>
        public string AuthorizedByFullName
        {
            // Same format as RequestedByFullName. With both name parts null, the result is a
            // single space, so an emptiness check on this text does not detect a missing
            // authoriser.
            get { return string.Format(FULL_NAME_FORMAT, Target.AuthorizedFirstName, Target.AuthorizedLastName); }
        }

        /// <summary>
        /// Maintains 'import_authorized_by' User's email address.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedEmail"/>.</para>
        /// </summary>
        public string AuthorizedEmail
        {
            get { return Target.AuthorizedEmail; }
        }

        /// <summary>
        /// Maintains 'import_authorized_date' field value.
        /// <para>Implements <seealso cref="FleetImport.AuthorizedDate"/>.</para>
        /// </summary>
        public DateTime? AuthorizedDate
        {
            get { return Target.AuthorizedDate; }
        }

        /// <summary>
        /// Maintains 'import_forwarded_to' field value.
        /// <para>Implements <seealso cref="FleetImport.ForwardToId"/>.</para>
        /// </summary>
        public int? ForwardToId
        {
            get { return Target.ForwardToId; }
            set { Target.ForwardToId = value; }
        }

        /// <summary>
        /// Maintains 'import_forwarded_to' User's first name value.
        /// <para>Implements <seealso cref="FleetImport.ForwardToFirstName"/>.</para>
        /// </summary>
        public string ForwardToFirstName
        {
            get { return Target.ForwardToFirstName; }
        }

        /// <summary>
        /// Maintains 'import_forwarded_to' User's last name value.
        /// <para>Implements <seealso cref="FleetImport.ForwardToLastName"/>.</para>
        /// </summary>
        public string ForwardToLastName
        {
            get { return Target.ForwardToLastName; }
        }

        /// <summary>
        /// Maintains value representing the full name of the forwarded to user.
        /// <para>Implements <seealso cref="FleetImport.ForwardToFullName"/>.</para>
        /// </summary>
        public string ForwardToFullName
        {
            // Same format and null handling as RequestedByFullName.
            get { return string.Format(FULL_NAME_FORMAT, Target.ForwardToFirstName, Target.ForwardToLastName); }
        }

        /// <summary>
        /// Maintains 'import_forwarded_to' User's email address.
        /// <para>Implements <seealso cref="FleetImport.ForwardToEmail"/>.</para>
        /// </summary>
        public string ForwardToEmail
        {
            get { return Target.ForwardToEmail; }
        }

        /// <summary>
        /// Maintains 'import_rejected_by' field value.
        /// <para>Implements <seealso cref="FleetImport.RejectedById"/>.</para>
        /// </summary>
        public int? RejectedById
        {
            get { return Target.RejectedById; }
            set { Target.RejectedById = value; }
        }

        /// <summary>
        /// Maintains 'import_rejected_by' User's first name value.
        /// <para>Implements <seealso cref="FleetImport.RejectedByFirstName"/>.</para>
        /// </summary>
        public string RejectedByFirstName
        {
            get { return Target.RejectedByFirstName; }
        }

        /// <summary>
        /// Maintains 'import_rejected_by' User's last name value.
        /// <para>Implements <seealso cref="FleetImport.RejectedByLastName"/>.</para>
        /// </summary>
        public string RejectedByLastName
        {
            get { return Target.RejectedByLastName; }
        }

        /// <summary>
        /// Maintains value representing the full name of the person who rejected the common importation.
        /// <para>Implements <seealso cref="FleetImport.RejectedByFullName"/>.</para>
        /// </summary>
        public string RejectedByFullName
        {
            // Same format and null handling as RequestedByFullName.
            get { return string.Format(FULL_NAME_FORMAT, Target.RejectedByFirstName, Target.RejectedByLastName); }
        }

        /// <summary>
        /// Maintains 'import_rejected_by' User's email address.
        /// <para>Implements <seealso cref="FleetImport.RejectedByEmail"/>.</para>
        /// </summary>
        public string RejectedByEmail
        {
            get { return Target.RejectedByEmail; }
        }

        /// <summary>
        /// Maintains 'import_rejected_date' field value.
        /// <para>Implements <seealso cref="FleetImport.RejectedDate"/>.</para>
        /// </summary>
        public DateTime? RejectedDate
        {
            get { return Target.RejectedDate; }
        }

        /// <summary>
        /// Maintains 'import_cancelled_by' field value.
        /// <para>Implements <seealso cref="FleetImport.CancelledById"/>.</para>
        /// </summary>
        public int? CancelledById
        {
            get { return Target.CancelledById; }
            set { Target.CancelledById = value; }
        }

        /// <summary>
        /// Maintains 'import_cancelled_by' User's first name value.
        /// <para>Implements <seealso cref="FleetImport.CancelledFirstName"/>.</para>
        /// </summary>
        public string CancelledFirstName
        {
            get { return Target.CancelledFirstName; }
        }

        /// <summary>
        /// Maintains 'import_cancelled_by' User's last name value.
        /// <para>Implements <seealso cref="FleetImport.CancelledLastName"/>.</para>
        /// </summary>
        public string CancelledLastName
        {
            get { return Target.CancelledLastName; }
        }

        /// <summary>
        /// Maintains value representing the full name of the person who cancelled the common importation.
        /// <para>Implements <seealso cref="FleetImport.CancelledByFullName"/>.</para>
        /// </summary>
        public string CancelledByFullName
        {
            // Same format and null handling as RequestedByFullName.
            get { return string.Format(FULL_NAME_FORMAT, Target.CancelledFirstName, Target.CancelledLastName); }
        }

        /// <summary>
        /// Maintains 'import_cancelled_by' User's email address.
        /// <para>Implements <seealso cref="FleetImport.CancelledEmail"/>.</para>
        /// </summary>
        public string CancelledEmail
        {
            get { return Target.CancelledEmail; }
        }

        /// <summary>
        /// Maintains 'import_cancelled_date' field value.
        /// <para>Implements <seealso cref="FleetImport.CancelledDate"/>.</para>
        /// </summary>
        public DateTime? CancelledDate
        {
            get { return Target.CancelledDate; }
        }

        /// <summary>
        /// Maintains 'import_edit_by' field value.
        /// <para>Implements <seealso cref="FleetImport.EditById"/>.</para>
        /// </summary>
        public int? EditById
        {
            get { return Target.EditById; }
            set { Target.EditById = value; }
        }

        /// <summary>
        /// Maintains 'import_pending_child_id' field value.
        /// <para>Implements <seealso cref="FleetImport.EditPendingChangeId"/>.</para>
        /// </summary>
        public int? EditPendingChangeId
        {
            get { return Target.EditPendingChangeId; }
            set { Target.EditPendingChangeId = value; }
        }

        /// <summary>
        /// Maintains 'import_parent_id' field value.
        /// <para>Implements <seealso cref="FleetImport.EditParentId"/>.</para>
        /// </summary>
        public int? EditParentId
        {
            get { return Target.EditParentId; }
            set { Target.EditParentId = value; }
        }

        /// <summary>
        /// Maintains 'import_edit_revision_number' field value.
        /// <para>Implements <seealso cref="FleetImport.EditRevisionNumber"/>.</para>
        /// </summary>
        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
            set { Target.EditRevisionNumber = value; }
        }

        /// <summary>
        /// Maintains 'import_edit_comment' field value.
        /// <para>Implements <seealso cref="FleetImport.EditComment"/>.</para>
        /// </summary>
        public string EditComment
        {
            get { return Target.EditComment; }
            set { Target.EditComment = value; }
        }

        /// <summary>
        /// Maintains 'import_edit_status' field value.
        /// <para>Implements <seealso cref="FleetImport.EditStatus"/>.</para>
        /// </summary>
        public FleetImportEditStatus EditStatus
        {
            get { return (FleetImportEditStatus)Target.EditStatus; }
            set { Target.EditStatus = (FleetImport.FleetImportEditStatus)value; }
        }

        /// <summary>
        /// Maintains 'import_comment' field value.
        /// <para>Implements <seealso cref="FleetImport.Comments"/>.</para>
        /// </summary>
        public string Comments
        {
            get { return Target.Comments; }
            set { Target.Comments = value; }
        }

        #endregion

        #region Virtuals

        /// <summary>
        /// Maintains 'deleted' field value.
        /// <para>Implements <seealso cref="FleetImport.IsDeleted"/>.</para>
        /// </summary>
        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
        }

        /// <summary>
        /// Maintains value which states if this Common Importation is opened.
        /// <para>Implements <seealso cref="FleetImport.IsOpened"/>.</para>
        /// </summary>
        public bool IsOpened
        {
            get { return Target.IsOpened; }
        }

        /// <summary>
        /// Maintains value which states if this Common Importation is closed.
        /// <para>Implements <seealso cref="FleetImport.IsClosed"/>.</para>
        /// </summary>
        public bool IsClosed
        {
            get { return Target.IsClosed; }
        }



        /// <summary>
        /// Get available import types.
        /// </summary>
        public static List<FleetImportType> AvailableImportTypes
        {
            get
            {
                // Each read goes back to the application settings and builds a new list, so a
                // caller can change the returned list without affecting other callers. The cast
                // never checks that a configured integer names a member; a configured 5 becomes a
                // FleetImportType with no name.
                return PcApplicationSettings.Instance.ApplicationSettings.ListOfAvailableImportTypesForFM.Select(x => (FleetImportType)x).ToList();
            }
        }

        /// <summary>
        /// Get available import sub-types.
        /// </summary>
        public static List<FleetImportSubType> AvailableImportSubTypes
        {
            get
            {
                // Same rules as AvailableImportTypes, using the sub-type numbering. A configured 7
                // or higher has no FleetImportSubType member.
                return PcApplicationSettings.Instance.ApplicationSettings.ListOfAvailableImportSubTypesForFM.Select(x => (FleetImportSubType)x).ToList();
            }
        }

        #endregion

        #region One-To-Many Target Associations

        /// <summary>
        /// Maintains related (selected) Requisitioning user.
        /// <para>Inteface implementation <seealso cref="FleetImport.RequestedBy"/>.</para>
        /// </summary>
        public SlUser RequestedBy
        {
            get { return Target.RequestedBy; }
            set { Target.RequestedBy = value; }
        }

        /// <summary>
        /// Maintains related (selected) Authorizing user.
        /// <para>Inteface implementation <seealso cref="FleetImport.AuthorizedBy"/>.</para>
        /// </summary>
        public SlUser AuthorizedBy
        {
            get { return Target.AuthorizedBy; }
            set { Target.AuthorizedBy = value; }
        }

        /// <summary>
        /// Maintains related (selected) Forwarded to user.
        /// <para>Inteface implementation <seealso cref="FleetImport.ForwardTo"/>.</para>
        /// </summary>
        public SlUser ForwardTo
        {
            get { return Target.ForwardTo; }
            set { Target.ForwardTo = value; }
        }

        /// <summary>
        /// Maintains related (selected) Rejecting user.
        /// <para>Inteface implementation <seealso cref="FleetImport.RejectedBy"/>.</para>
        /// </summary>
        public SlUser RejectedBy
        {
            get { return Target.RejectedBy; }
            set { Target.RejectedBy = value; }
        }

        /// <summary>
        /// Maintains related (selected) Cancel user.
        /// <para>Inteface implementation <seealso cref="FleetImport.CancelledBy"/>.</para>
        /// </summary>
        public SlUser CancelledBy
        {
            get { return Target.CancelledBy; }
            set { Target.CancelledBy = value; }
        }

        #endregion

        #region Many-To-Many Target Associations

        /// <summary>
        /// Maintains all related <seealso cref="SlFleetImportApproval"/> object(s).
        /// </summary>
        public IEnumerable<SlFleetImportApproval> GetApprovals(bool reload = false)
        {
            // Only load if 'Importable Key' exists:
            if (Target.Id == 0) return null;

            // A null result has two meanings: the import has no key yet (Id 0), or a reload was
            // requested and Load reported failure. Without reload, the collection the entity
            // already holds is wrapped as it is, with no load call.
            if (!reload) return SlFleetImportApprovalCollection.FillList(Target.Approvals);
            return Target.Approvals.Load() ? SlFleetImportApprovalCollection.FillList(Target.Approvals) : null;
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImportApproval"/> objects by adding more data.
        /// </summary>
        /// <param name="items">A list of <seealso cref="SlFleetImportApproval"/> item(s) which will be added.</param>
        /// <param name="clear">Determines if the current collection of related object should be erased.</param>
        public void AddApprovals(IEnumerable<SlFleetImportApproval> items, bool clear = false)
        {
            SlFleetImportApprovalCollection.AddItems(Target.Approvals, items, clear);
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImportApproval"/> objects by adding more data.
        /// </summary>
        /// <param name="item">Related <seealso cref="SlFleetImportApproval"/> item which will be added.</param>
        public void AddApproval(SlFleetImportApproval item)
        {
            // The collection is created on first use, so one approval can be added to an import
            // whose Approvals was never assigned.
            if (Target.Approvals == null) Target.Approvals = new FleetImportApprovalCollection();
            Target.Approvals.Add(item);
        }

        /// <summary>
        /// Maintains all related <seealso cref="SlFleetImportAuditTrail"/> object(s).
        /// </summary>
        public IEnumerable<SlFleetImportAuditTrail> GetAuditTrails(bool reload = false)
        {
            // Only load if 'Importable Key' exists:
            if (Target.Id == 0) return null;

            // Same rules as GetApprovals. The result is null for an unsaved import or a failed
            // reload; otherwise it holds the current audit trails, reloaded first only when asked.
            if (!reload) return SlFleetImportAuditTrailCollection.FillList(Target.AuditTrails);
            return Target.AuditTrails.Load() ? SlFleetImportAuditTrailCollection.FillList(Target.AuditTrails) : null;
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImportAuditTrail"/> objects by adding more data.
        /// </summary>
        /// <param name="items">A list of <seealso cref="SlFleetImportAuditTrail"/> item(s) which will be added.</param>
        /// <param name="clear">Determines if the current collection of related object should be erased.</param>
        public void AddAuditTrails(IEnumerable<SlFleetImportAuditTrail> items, bool clear = false)
        {
            SlFleetImportAuditTrailCollection.AddItems(Target.AuditTrails, items, clear);
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImportAuditTrail"/> objects by adding more data.
        /// </summary>
        /// <param name="item">Related <seealso cref="SlFleetImportAuditTrail"/> item which will be added.</param>
        public void AddAuditTrail(SlFleetImportAuditTrail item)
        {
            // Creates the audit trail collection on first use, as AddApproval does for approvals.
            if (Target.AuditTrails == null) Target.AuditTrails = new FleetImportAuditTrailCollection();
            Target.AuditTrails.Add(item);
        }

        /// <summary>
        /// Maintains all related <seealso cref="SlFleetImport"/> object(s) (a revision record - other records that step in the import evolution).
        /// </summary>
        public IEnumerable<SlFleetImport> GetRevisions(bool reload = false)
        {
            // Only load if 'Importable Key' exists:
            if (Target.Id == 0) return null;

            // Same rules as GetApprovals, applied to this import's revision records.
            if (!reload) return SlFleetImportCollection.FillList(Target.Revisions);
            return Target.Revisions.Load() ? SlFleetImportCollection.FillList(Target.Revisions) : null;
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImport"/> objects by adding more data.
        /// </summary>
        /// <param name="items">A list of <seealso cref="SlFleetImport"/> item(s) which will be added.</param>
        /// <param name="clear">Determines if the current collection of related object should be erased.</param>
        public void AddRevisions(IEnumerable<SlFleetImport> items, bool clear = false)
        {
            if (Target.Revisions == null) Target.Revisions = new FleetImportCollection();
            SlFleetImportCollection.AddItems(Target.Revisions, items, clear);
        }

        /// <summary>
        /// Modifies a list of <seealso cref="SlFleetImport"/> objects by adding more data.
        /// </summary>
        /// <param name="item">Related <seealso cref="SlFleetImport"/> item which will be added.</param>
        public void AddRevision(SlFleetImport item)
        {
            // Creates the revision collection on first use, as AddApproval does for approvals.
            if (Target.Revisions == null) Target.Revisions = new FleetImportCollection();
            Target.Revisions.Add(item);
        }

        /// <summary>
        /// Get related (other) Import revision which was not approved.
        /// <para>Inteface implementation <seealso cref="FleetImport.PendingChange"/>.</para>
        /// </summary>
        public SlFleetImport PendingChange
        {
            get { return Target.PendingChange; }
        }

        /// <summary>
        /// Get related (other) Import revision which is the root one.
        /// <para>Inteface implementation <seealso cref="FleetImport.ParentImport"/>.</para>
        /// </summary>
        public SlFleetImport ParentImport
        {
            get { return Target.ParentImport; }
        }

        #endregion

        #region CLR Added Properties

        /// <summary>
        /// Returns the list of approvers.
        /// </summary>
        public IEnumerable<SlUser> GetApprovers()
        {
            // An import with no key returns null before any user query runs.
            if (Target.Id == 0) return null;

            // The sort is ascending over first and last name joined with no separator, so first
            // names do not always group together. Under a case-insensitive comparison,
            // "Anna"+"Bell" ("AnnaBell") sorts before "Ann"+"Zed" ("AnnZed").
            var filter = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };

            return SlUserCollection.Load(filter, SlUserCollection.Filter.FleetImportApprovers);
        }

        /// <summary>
        /// Defines the current state of email notifications within the system.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            // Read from the configuration on every access.
            get { return ShConfigurationManager.Instance.ClientApp.EmailNotificationsEnabled; }
        }

        #endregion

        #region File Management Methods

        /// <summary>
        /// Adds an attachment to the current importation.
        /// </summary>
        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            // Attaching and detaching go through the same business call, told apart by the
            // boolean. Both pass the configured maximum attachment size. The result is true only
            // for FileMoveValidationResult.Success, and any other outcome returns false.
            return (Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success);
        }

        /// <summary>
        /// Removes an attachment from the current importation.
        /// </summary>
        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            // Same call as AddAttachment with the flag false. The size limit is passed here too.
            return (Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success);
        }

        /// <summary>
        /// Defines file download action.
        /// </summary>
        /// <param name="filename">The name of the file which will be downloaded.</param>
        /// <param name="path">The file system location of the file which will be downloaded.</param>
        /// <param name="validationMessages">Validation messages (errors).</param>
        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            // True only for FileDownloadValidationResult.Success. DownloadFile must assign path as
            // an out parameter, but read it only after a true result.
            return Target.DownloadFile(filename, out path, out validationMessages) == FileDownloadValidationResult.Success;
        }

        /// <summary>
        /// Defines file delete action.
        /// </summary>
        /// <param name="filename">The name of the file which will be permanently deleted.</param>
        /// <param name="validationMessages">Validation messages (errors).</param>
        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            return Target.DeleteFile(filename, out validationMessages) == FileDeleteValidationResult.Success;
        }

        /// <summary>
        /// Defines file upload action.
        /// </summary>
        /// <param name="file">File wrapper object.</param>
        /// <param name="validationMessages">Validation messages (errors).</param>
        public bool UploadDocument(FileMetadata file, out List<string> validationMessages)
        {
            return Target.UploadFile(file, out validationMessages) == FileUploadValidationResult.Success;
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public SlFleetImport() : base() { }

        /// <summary>
        /// Initializes this instance with known primary key.
        /// </summary>
        /// <param name="id">Primary key.</param>
        public SlFleetImport(int id) : base(id) { }

        /// <summary>
        /// Initializes this instance with target object.
        /// </summary>
        /// <param name="import">Target object.</param>
        protected internal SlFleetImport(FleetImport import) : base(import) { }

        /// <summary>
        /// Initializes this instance with custom filter.
        /// </summary>
        /// <param name="filter">Filter enum option.</param>
        /// <param name="args">Filter arguments.</param>
        public SlFleetImport(SlFleetImport.Filter filter, params object[] args)
        {
            // The implicit base() constructor runs first. The entity is then replaced by the one
            // the business layer builds from the filter and its arguments, so Target reflects that
            // lookup. ByFleetImportNumber is the only filter defined here.
            targetEntity = new FleetImport((FleetImport.Filter)filter, args);
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Stores current instance data into the database.
        /// <para>Implements <seealso cref="FleetImport.Save"/>.</para>
        /// </summary>
        /// <param name="validationMessages">List of validation messages.</param>
        public bool Save(out List<string> validationMessages, Guid guid = default(Guid))
        {
            return Target.Save(out validationMessages, guid);
        }

        /// <summary>
        /// Update current instance data (ONLY selected entity columns) into the database.
        /// </summary>
        /// <param name="validationMessages">List of validation messages.</param>
        /// <returns>Operation result.</returns>
        public bool Update(out List<string> validationMessages)
        {
            return Target.Update(out validationMessages);
        }

        /// <summary>
        /// Passes the rows straight to the business layer. invalidRows holds tuples of an integer,
        /// a severity and a message, as FleetImport.ImportData fills them.
        /// </summary>
        public bool ImportData(out List<string> validationMessages, out List<Tuple<int, ImportErrorSeverity, string>> invalidRows, IEnumerable<IImportable> data)
        {
            return Target.ImportData(out validationMessages, out invalidRows, data);
        }

        /// <summary>
        /// Approves a Fleet Importation.
        /// </summary>
        /// <param name="validationMessages">Error messages which describe failure reasons.</param>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            var result = (ApproveValidationResult)Target.Approve(out validationMessages);

            HandleApprovalResult(ref result);
            return (ApproveValidationResult)result;
        }

        /// <summary>
        /// Maps approval results to a success result.
        /// </summary>
        private void HandleApprovalResult(ref ApproveValidationResult result)
        {
            // Only two raw results are rewritten here: Approve and Authorize become Success. Every
            // other value, including AlreadyApproved, StatusNotCorrect, HasNoApprovalRights and
            // Error, passes through exactly as the business layer returned it.
            if (result == ApproveValidationResult.Approve) // If 'this' case is Approve:
            {
                result = ApproveValidationResult.Success;
                return;
            }

            // Authorize maps to Success whatever the notification setting, so a caller of Approve
            // never sees Authorize.
            if(result == ApproveValidationResult.Authorize) // If 'this' case is Authorize:
            {
                result = ApproveValidationResult.Success;
                return;
            }
        } 

        /// <summary>
        /// Gets user's BCC addresses.
        /// </summary>
        private IEnumerable<string> GetUserBccEmailList(SlPermission.PermissionObjectType objectType, EmailNotificationEvent? eventName = null)
        {
            // Construct an email list to which a notification message should be sent:
            var collection = new UserBccEmailHeader(UserBccEmailHeader.Filter.ByUserId, SlUser.CurrentUser.Id);
            // Load is what fills collection.Id. An Id of 0 afterwards means the current user has
            // no BCC header, and that leads to a null result rather than an empty list.
            collection.Load();

            var emailObj = new SlUserBccEmailHeader(collection.Id);

            // Getting Email BCC's based on ObjectType
            if (collection.Id != 0)
            {
                var emails = emailObj.GetDetails(true);

                // A detail row is kept when its ObjectType equals the given permission object type
                // and its EventId is unset (null or 0) or equals the event's integer value. With
                // FleetImportApproval (value 1), rows with EventId 1, 0 or null are kept and rows
                // with EventId 2 are dropped. With eventName null or All (value 0), only rows with
                // EventId 0 or null remain. The list built here may be empty but is never null.
                if (emails != null)
                {
                    // Create a list of email addresses which were defined for the current user:
                    var emailsBcc = new List<string>();

                    // Iterate through file transmission events:
                    foreach (var e in emails.Where(x => x.ObjectType == (int)objectType && (x.EventId == (int?)eventName || x.EventId == null || x.EventId == 0)))
                    {
                        // Add email address to the list:
                        emailsBcc.Add(e.Email);
                    }

                    return emailsBcc;
                }
            }

            // Null, not an empty list, means either that there is no header or that its details
            // came back null. Callers must check for null before iterating.
            return null;
        }

        /// <summary>
        /// Returns the number of approvers for a certain approval type left to approve the current importation.
        /// </summary>
        public int GetNumberOfApproversForApprovalTypeLeft(SlApprovalRule.ApprovalRuleType approvalRuleType, bool forceAtLeastOneFinancial = true)
        {
            return Target.GetNumberOfApproversForApprovalTypeLeft((ApprovalRule.ApprovalRuleType)approvalRuleType, forceAtLeastOneFinancial);
        }

        /// <summary>
        /// Defines forward to another user action.
        /// <para>Implements <seealso cref="FleetImport.Forward"/>.</para>
        /// </summary>
        /// <param name="validationMessages">Error messages which describe failure reasons.</param>
        /// <param name="comment">The feedback comment supplied by the approver.</param>
        /// <param name="approvalType">Expected user approval right type.</param>
        /// <returns>Defines if the operation was a success.</returns>
        public bool Forward(out List<string> validationMessages, string comment, SlApprovalRule.ApprovalRuleType approvalType)
        {
            var result = Target.Forward(out validationMessages, comment);

            return result;
        }

        /// <summary>
        /// Defines reject action.
        /// <para>Implements <seealso cref="FleetImport.Reject"/>.</para>
        /// </summary>
        /// <param name="validationMessages">Error messages which describe failure reasons.</param>
        /// <param name="comments">The reason why the goods were rejected.</param>
        /// <returns>Defines if the operation was a success.</returns>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            // The business-layer value is returned without the remapping that Approve applies, so
            // Approve and Authorize are not turned into Success on this path.
            var result = Target.Reject(out validationMessages, comments);

            return (ApproveValidationResult)result;
        }

        /// <summary>
        /// Cancels the current importation.
        /// </summary>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            bool result = Target.Cancel(reasonForCancelling, out validationMessages);

            return result;
        }

        /// <summary>
        /// Edits the current importation.
        /// </summary>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            return Target.Edit(reasonForEditing, out validationMessages);
        }

        /// <summary>
        /// Defines if the current user is valid and exists in the database.
        /// </summary>
        public bool IsValidUser(int userID)
        {
            // An id of 0 or below returns false without creating or loading a user.
            if (userID > 0)
            {
                SlUser user = new SlUser(userID);
                // Load runs before IsValidUser is read, so the answer comes from the loaded record
                // rather than a fresh instance.
                user.Load();

                return user.IsValidUser;
            }

            return false;
        }

        /// <summary>
        /// Determines if the system is sending the same email address to the requisitioner.
        /// </summary>
        public bool SplitRecipients(string emailaddress, string emailToCompareWith)
        {
            // String equality here is ordinal and case-sensitive, so "Abc" and "abc" give false.
            // Two null arguments compare equal and give true; one null gives false.
            if (emailaddress == emailToCompareWith)
                return true;

            return false;
        }

        /// <summary>
        /// Determines the Permission Object Type Based on the Authorizing User Importable.
        /// </summary>
        private SlPermission.PermissionObjectType GetPermissionObjectType()
        {
            // Any Type outside Vehicle and FuelCost falls to the default and gets the vehicle
            // permission object type. That includes an integer cast to FleetImportType that has no
            // member.
            switch (this.Type)
            {
                case FleetImportType.Vehicle: return SlPermission.PermissionObjectType.ImportFleetManagerVehicle;
                case FleetImportType.FuelCost: return SlPermission.PermissionObjectType.ImportFleetManagerFuelCost;
                default:
                    return SlPermission.PermissionObjectType.ImportFleetManagerVehicle;
            }
        }
        #endregion

        #region Type Casting

        public static implicit operator FleetImport(SlFleetImport slImport)
        {
            // A null wrapper converts to a null entity instead of throwing.
            return slImport?.Target;
        }

        public static implicit operator SlFleetImport(FleetImport import)
        {
            // A null entity converts to a null wrapper. Otherwise each conversion creates a new
            // wrapper, so two conversions of one entity give two distinct SlFleetImport objects.
            return import != null ? new SlFleetImport(import) : null;
        }

        #endregion

        #region UI Action Authorization

        /// <summary>
        /// Determines if the user can edit the current importation.
        /// </summary>
        public bool CanEdit()
        {
            // Each Can* check in this region is answered by FleetImport; the wrapper adds no
            // condition of its own.
            return Target.CanEdit();
        }

        /// <summary>
        /// Determines if the user can duplicate the current importation.
        /// </summary>
        public bool CanDuplicate()
        {
            return Target.CanDuplicate();
        }

        /// <summary>
        /// Determines if the user can cancel the current importation.
        /// </summary>
        public bool CanCancel()
        {
            return Target.CanCancel();
        }

        /// <summary>
        /// Determines if the user can approve the current importation.
        /// </summary>
        public bool CanApprove()
        {
            return Target.CanApprove();
        }

        /// <summary>
        /// Determines if the user can view the current importation.
        /// </summary>
        public bool CanView()
        {
            return Target.CanView();
        }

        #endregion
    }
}
