/*
 * Wraps a business-layer works order, held as Target, so that the service layer can read and
 * change it, and converts values between service and business types by casting. The workflow
 * actions Approve, Forward, Reject, Cancel and SendOutOfTheOfficeNotification first call the
 * matching method on Target. Then, based on the result it returns, they notify the requester or
 * the approvers through up to three channels in a fixed order:
 * manager.HanldeStandardExNotifications, Notification.CreateForListOfUsers, and an email through
 * EmailProxy after NotificationChannel.UsersToEmail has produced the list of email recipients.
 * Audit trails, approvals, order items and attributes live on Target, and this wrapper only fills,
 * wraps or reloads them. All order state except AuditComment sits on Target, and the implicit
 * operators at the end convert between the two types.
 */
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Nearly every property reads and writes through Target, so two wrappers built over the same
    /// business object see each other's changes. AuditComment is the only value held on the wrapper
    /// itself.
    /// </summary>
    public class SlWorksOrder : SlObject<BusinessLayer.Objects.WorksOrder>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Enums

        /// <summary>
        /// Works Order status.
        /// </summary>
        public enum WorksOrderStatus
        {
            /// <summary>
            /// WorksOrder is saved but not forwarded for approval
            /// </summary>
            [Description("WorksOrder is saved but not forwarded for approval")]
            InCreation = 1,
            /// <summary>
            /// WorksOrder is saved and forwarded for approval or approved, but it is not last approval in last step
            /// </summary>
            [Description("WorksOrder is saved and forwarded for approval or approved, but it is not last approval in last step")]
            InApprovalProcess = 2,
            /// <summary>
            /// WorksOrder is approved by last approver in last step
            /// </summary>
            [Description("WorksOrder is approved by last approver in last step")]
            Approved = 3,
            /// <summary>
            /// WorksOrder is rejected
            /// </summary>
            [Description("WorksOrder is rejected")]
            Rejected = 4,
            /// <summary>
            /// WorksOrder is cancelled
            /// </summary>
            [Description("WorksOrder is cancelled")]
            Cancelled = 5
        }

        /// <summary>
        /// Works Order approval validation result.
        /// </summary>
        public enum ApproveValidationResult
        {
            /// <summary>
            /// User has already approved this order
            /// </summary>
            AlreadyApproved = 0,
            /// <summary>
            /// Order is in status different then 'AwaitingApproval'
            /// </summary>
            StatusNotCorrect = 1,
            /// <summary>
            /// User has no rights to approve current order
            /// </summary>
            HasNoApprovalRights = 2,
            /// <summary>
            /// Approval is successfull
            /// </summary>
            Success = 3,
            /// <summary>
            /// Server acts as another user and current user has rights to authorize
            /// </summary>
            Authorize = 4,
            /// <summary>
            /// An error occurred during approval process
            /// </summary>
            Error = 5
        }

        /// <summary>
        /// Works Order forward validation result.
        /// </summary>
        public enum ForwardValidationResult
        {
            /// <summary>
            /// Approval is successfull
            /// </summary>
            Success = 0,
            /// <summary>
            /// An error occurred during approval process
            /// </summary>
            Error = 1,
            /// <summary>
            /// The workflow decided that an user, listed as 'required approver' should first approve the order
            /// </summary>
            RequiredListedApproversError = 2
        }

        /// <summary>
        /// Notification Event list Email
        /// </summary>
        public enum EmailNotificationEvent
        {
            /// <summary>
            /// All (0) is the catch-all event in GetUserBccEmailList: a BCC right stored with this
            /// EventId matches every event. The numbers here are compared directly with the stored
            /// EventId, so changing one changes which stored rights match.
            /// </summary>
            All = 0,
            WorksOrderApproval = 50,
            WorksOrderAuthorisation = 52
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets Id
        /// </summary>
        public int Id { get { return Target.Id; } }

        /// <summary>
        /// Gets or sets works order number
        /// </summary>
        public string WorksOrderNumber
        {
            // The plain pass-through properties below add no checks of their own; any validation
            // of the values is done by Target's Save or Update.
            get { return Target.WorksOrderNumber; }
            set { Target.WorksOrderNumber = value; }
        }

        /// <summary>
        /// Gets or sets works order department Id
        /// </summary>
        public int? DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        /// <summary>
        /// Gets works order company Id
        /// </summary>
        public int? CompanyId { get { return Target.CompanyId; } }

        /// <summary>
        /// Gets or sets delivery location id
        /// </summary>
        public int? DeliveryId
        {
            get { return Target.DeliveryId; }
            set { Target.DeliveryId = value; }
        }

        public string DeliveryName
        {
            get { return Target.DeliveryName; }
            set { Target.DeliveryName = value; }
        }

        /// <summary>
        /// The setter does not enforce this 200-character limit. The attribute only has an effect
        /// where code runs data-annotation validation on this object.
        /// </summary>
        [StringLength(200)]
        public string DeliveryAddress
        {
            get { return Target.DeliveryAddress; }
            set { Target.DeliveryAddress = value; }
        }
        /// <summary>
        /// Gets or sets order requested delivery date.
        /// </summary>
        public DateTime? RequestedDeliveryDate
        {
            get { return Target.RequestedDeliveryDate; }
            set { Target.RequestedDeliveryDate = value; }
        }

        public WorksOrderStatus Status
        {
            // Both directions cast between two enums by their underlying integer. The values 1 to
            // 5 here must equal the matching business-layer members; for example, Approved (3)
            // maps to whichever business member has value 3.
            get { return (WorksOrderStatus)Target.Status; }
            set { Target.Status = (WorksOrder.WorksOrderStatus)value; }
        }

        /// <summary>
        /// Gets or sets id of user who create this order
        /// </summary>
        public int RequestedById
        {
            get { return Target.RequestedById; }
            set { Target.RequestedById = value; }
        }

        /// <summary>
        /// Gets or sets order requested date.
        /// </summary>
        public DateTime RequestedDate
        {
            get { return Target.RequestedDate; }
            set { Target.RequestedDate = value; }
        }

        /// <summary>
        /// Gets Id of user who approves Works Order.
        /// </summary>
        public int? AuthorizedById
        {
            get { return Target.AuthorizedById; }
            set { Target.AuthorizedById = value; }
        }

        /// <summary>
        /// Gets Works Order authorized date.
        /// </summary>
        public DateTime? AuthorizedDate { get { return Target.AuthorizedDate; } }

        /// <summary>
        /// Gets or sets Order _IsDeleted
        /// </summary>
        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        /// <summary>
        /// Gets Id of user who rejects order.
        /// </summary>
        public int? RejectedById
        {
            get { return Target.RejectedById; }
            set { Target.RejectedById = value; }
        }

        /// <summary>
        /// Gets Order rejected date.
        /// </summary>
        public DateTime? RejectedDate { get { return Target.RejectedDate; } }

        /// <summary>
        /// Gets Id of user who cancels Order.
        /// </summary>
        public int? CancelledById
        {
            get { return Target.CancelledById; }
            set { Target.CancelledById = value; }
        }

        /// <summary>
        /// Gets Order cancelled date.
        /// </summary>
        public DateTime? CancelledDate { get { return Target.CancelledDate; } }

        /// <summary>
        /// Gets or sets Id of original order from whom this order is duplicated.
        /// </summary>
        public int? DuplicateOfId
        {
            get { return Target.DuplicateOfId; }
            set { Target.DuplicateOfId = value; }
        }

        /// <summary>
        /// Gets number of original order from whom this order is duplicated.
        /// </summary>
        public string DuplicateOfNumber
        {
            get { return Target.DuplicateOfNumber; }
            set { Target.DuplicateOfNumber = value; }
        }

        /// <summary>
        /// Gets or sets current step in the approval rule.
        /// </summary>
        public int? CurrentApprovalRuleStepId
        {
            get { return Target.CurrentApprovalRuleStepId; }
            set { Target.CurrentApprovalRuleStepId = value; }
        }

        /// <summary>
        /// Gets or sets current approval rule step.
        /// </summary>
        public SlApprovalRuleStep CurrentApprovalRuleStep
        {
            // GetApprovers chooses the step from CurrentApprovalRuleStepId, not from this
            // property, so the two must describe the same step for the approver list to fit.
            get { return (SlApprovalRuleStep)Target.CurrentApprovalRuleStep; }
            set { Target.CurrentApprovalRuleStep = (BusinessLayer.Objects.ApprovalRuleStep)value; }
        }
        
        /// <summary>
        /// Gets or sets Order _CompanyNameCode
        /// </summary>
        public string CompanyNameCode
        {
            get { return Target.CompanyNameCode; }
            set { Target.CompanyNameCode = value; }
        }

        /// <summary>
        /// Gets or sets Order _DepartmentNameCode
        /// </summary>
        public string DepartmentNameCode
        {
            get { return Target.DepartmentNameCode; }
            set { Target.DepartmentNameCode = value; }
        }

        /// <summary>
        /// Gets Department _NameCode_CompanyCode
        /// </summary>
        public string DepartmentNameCodeCompanyCode { get { return Target.DepartmentNameCodeCompanyCode; } }

        /// <summary>
        /// Gets Order _RequestedByFullName
        /// </summary>
        public string RequestedByFullName { get { return Target.RequestedByFullName; } }

        /// <summary>
        /// Gets Order _ForwardedToFullName
        /// </summary>
        public string ForwardedToFullName { get { return Target.ForwardedToFullName; } }

        /// <summary>
        /// Gets Order _ForwardedToEmail
        /// </summary>
        public string ForwardedToEmail { get { return Target.ForwardedToEmail; } }

        /// <summary>
        /// Gets Order _ApprovedByFullName
        /// </summary>
        public string ApprovedByFullName { get { return Target.ApprovedByFullName; } }

        /// <summary>
        /// Gets Order _RejectedByFullName
        /// </summary>
        public string RejectedByFullName { get { return Target.RejectedByFullName; } }

        /// <summary>
        /// Gets Order _CancelledByFullName
        /// </summary>
        public string CancelledByFullName { get { return Target.CancelledByFullName; } }

        /// <summary>
        /// Gets or sets the guid of the order audit trail email.
        /// </summary>
        public Guid EmailGuidForOrderAuditTrail
        {
            get { return Target.EmailGuidForOrderAuditTrail; }
            set { Target.EmailGuidForOrderAuditTrail = value; }
        }

        /// <summary>
        /// Gets or sets the audit comment.
        /// </summary>
        public string AuditComment
        {
            // AuditComment is stored on this wrapper rather than on Target. A wrapper made by the
            // implicit conversion from WorksOrder starts with it null, even if an earlier wrapper
            // over the same order had set it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the order uses quick approval.
        /// </summary>
        public bool IsQuickApproval
        {
            get { return Target.IsQuickApproval; }
            set { Target.IsQuickApproval = value; }
        }

        #region Navigation properties

        /// <summary>
        /// Gets or sets order department.
        /// </summary>
        public SlDepartment Department
        {
            get { return (SlDepartment)Target.Department; }
            set { Target.Department = (Department)value; }
        }

        public SlCompany Company
        {
            // The company is read-only here, as is CompanyId, so it can only change through
            // Target.
            get { return (SlCompany)Target.Company; }
        }

        public SlDeliveryLocation DeliveryLocation
        {
            get { return (SlDeliveryLocation)Target.DeliveryLocation; }
            set { Target.DeliveryLocation = (DeliveryLocation)value; }
        }

        /// <summary>
        /// Gets order requested by user.
        /// </summary>
        public SlUser RequestedBy
        {
            get { return (SlUser)Target.RequestedBy; }
            set { Target.RequestedBy = (BusinessLayer.Objects.User)value; }
        }

        /// <summary>
        /// Gets user who authorizes current order.
        /// </summary>
        public SlUser AuthorizedBy
        {
            get { return (SlUser)Target.AuthorizedBy; }
            set { Target.AuthorizedBy = (BusinessLayer.Objects.User)value; }
        }

        /// <summary>
        /// Gets user who rejects current order.
        /// </summary>
        public SlUser RejectedBy
        {
            get { return (SlUser)Target.RejectedBy; }
            set { Target.RejectedBy = (BusinessLayer.Objects.User)value; }
        }

        /// <summary>
        /// Gets user who cancelled current order.
        /// </summary>
        public SlUser CancelledBy
        {
            get { return (SlUser)Target.CancelledBy; }
            set { Target.CancelledBy = (BusinessLayer.Objects.User)value; }
        }

        public bool IsAutomaticForward
        {
            get { return Target.IsAutomaticForward; }
            set { Target.IsAutomaticForward = value; }
        }

        public bool IsLastApprovalInStep
        {
            get { return Target.IsLastApprovalInStep; }
            set { Target.IsLastApprovalInStep = value; }
        }

        public bool IncludeReasonForCancelling
        {
            get { return Target.IncludeReasonForCancelling; }
            set { Target.IncludeReasonForCancelling = value; }
        }

        #endregion

        /// <summary>
        /// Creates Target.ForwardForApprovals on first use. When Target.Forward returns Success,
        /// Forward walks this same collection and sends one approval request per entry, so entries
        /// still present afterwards decide who is notified.
        /// </summary>
        public void AddForwardForApproval(SlWorksOrderApproval item)
        {
            if(Target.ForwardForApprovals == null)
                Target.ForwardForApprovals = new BusinessLayer.ObjectCollections.WorksOrderApprovalCollection();

            Target.ForwardForApprovals.Add(item);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for an order not yet stored (Id 0). Without reload it wraps whatever
        /// Target.AuditTrails already holds. With reload it calls Load and returns null when Load
        /// reports false, so callers must tell null (not stored or failed) apart from an empty
        /// list.
        /// </summary>
        public IEnumerable<SlWorksOrderAuditTrail> GetAuditTrails(bool reload = false)
        {
            if(Target.Id == 0)
                return null;

            if(!reload)
                return SlWorksOrderAuditTrailCollection.FillList(Target.AuditTrails);

            return Target.AuditTrails.Load()
                ? SlWorksOrderAuditTrailCollection.FillList(Target.AuditTrails)
                : null;
        }

        /// <summary>
        /// Target.AuditTrails is passed on as it is, and clear is handled by
        /// SlWorksOrderAuditTrailCollection.AddItems. Unlike AddAuditTrail, this method does not
        /// create the collection when it is null.
        /// </summary>
        public void AddAuditTrails(IEnumerable<SlWorksOrderAuditTrail> items, bool clear = false)
        {
            SlWorksOrderAuditTrailCollection.AddItems(Target.AuditTrails, items, clear);
        }

        /// <summary>
        /// Creates the collection on first use, so audit entries can be added to an order before
        /// anything has been loaded.
        /// </summary>
        public void AddAuditTrail(SlWorksOrderAuditTrail item)
        {
            if(Target.AuditTrails == null)
                Target.AuditTrails = new BusinessLayer.ObjectCollections.WorksOrderAuditTrailCollection();

            Target.AuditTrails.Add(item);
        }

        /// <summary>
        /// Works like GetAuditTrails: null for Id 0, the current contents without reload, and null
        /// when a requested Load reports false.
        /// </summary>
        public IEnumerable<SlWorksOrderApproval> GetApprovals(bool reload = false)
        {
            if(Target.Id == 0)
                return null;

            if(!reload)
                return SlWorksOrderApprovalCollection.FillList(Target.Approvals);

            return Target.Approvals.Load()
                ? SlWorksOrderApprovalCollection.FillList(Target.Approvals)
                : null;
        }

        public void AddApprovals(IEnumerable<SlWorksOrderApproval> items, bool clear = false)
        {
            SlWorksOrderApprovalCollection.AddItems(Target.Approvals, items, clear);
        }

        public void AddApproval(SlWorksOrderApproval item)
        {
            if(Target.Approvals == null)
                Target.Approvals = new BusinessLayer.ObjectCollections.WorksOrderApprovalCollection();

            Target.Approvals.Add(item);
        }

        /// <summary>
        /// Unlike the audit-trail and approval getters, this one never returns null on its own
        /// account. For an unsaved order it wraps the items added so far, so a new order's lines
        /// can be read back before saving. After a reload it wraps the collection whether Load
        /// succeeded or not.
        /// </summary>
        public IEnumerable<SlWorksOrderItem> GetOrderItems(bool reload = false)
        {
            if(Target.Id == 0)
                return SlWorksOrderItemCollection.FillList(Target.OrderItems);

            if(!reload)
                return SlWorksOrderItemCollection.FillList(Target.OrderItems);

            return Target.OrderItems.Load()
                ? SlWorksOrderItemCollection.FillList(Target.OrderItems)
                : SlWorksOrderItemCollection.FillList(Target.OrderItems);
        }

        /// <summary>
        /// The collection is created before AddItems runs, so the first batch of items can be added
        /// to a new order.
        /// </summary>
        public void AddOrderItems(IEnumerable<SlWorksOrderItem> items, bool clear = false)
        {
            if(Target.OrderItems == null)
                Target.OrderItems = new BusinessLayer.ObjectCollections.WorksOrderItemCollection();

            SlWorksOrderItemCollection.AddItems(Target.OrderItems, items, clear);
        }

        public void AddOrderItem(SlWorksOrderItem item)
        {
            if(Target.OrderItems == null)
                Target.OrderItems = new BusinessLayer.ObjectCollections.WorksOrderItemCollection();

            Target.OrderItems.Add(item);
        }

        /// <summary>
        /// Loads the users who may approve this order at one approval step, sorted ascending by the
        /// first-name-plus-last-name expression given as OrderBy. Returns null for an order not yet
        /// stored.
        /// </summary>
        public IEnumerable<SlUser> GetApprovers()
        {
            if(Target.Id != 0)
            {
                //we sort by Full name=First name + Last name
                var descriptor = new SlObjectCollectionDescriptor
                {
                    OrderDirection = DbObject.OrderByDirection.Asc,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "UM.user_firstname+UM.user_lastname"
                };

                // Chooses the step: with CurrentApprovalRuleStepId 7, step 7 is passed; with no
                // current step, the Id of the step returned by Target.GetNextApprovalRuleStep() is
                // passed instead.
                return SlUserCollection.Load(descriptor, SlUserCollection.Filter.WorksOrderApprovers, Id, (CurrentApprovalRuleStepId != null ? CurrentApprovalRuleStepId.Value : Target.GetNextApprovalRuleStep().Id));
            }

            return null;
        }

        /// <summary>
        /// Uses the same sorting and paging as GetApprovers, but with the WorksOrderAllApprovers
        /// filter and only the order Id, so no approval step limits the result.
        /// </summary>
        public IEnumerable<SlUser> GetAllApprovers()
        {
            if(Target.Id != 0)
            {
                //we sort by Full name=First name + Last name
                var descriptor = new SlObjectCollectionDescriptor
                {
                    OrderDirection = DbObject.OrderByDirection.Asc,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "UM.user_firstname+UM.user_lastname"
                };

                return SlUserCollection.Load(descriptor, SlUserCollection.Filter.WorksOrderAllApprovers, Id);
            }

            return null;
        }
        /// <summary>
        /// Checks if email notifications are enabled (Send emails)
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            // Reads the global client-application setting on every access, so the value is the
            // same for every order and can change between calls.
            get { return VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.ClientApp.EmailNotificationsEnabled; }
        }

        /// <summary>
        /// Retrieves the Undisclosed Users from what is in the user rights BCC (works order list) Email list
        /// </summary>
        /// <param name="objectType">SlPermission.PermissionObjectType</param>
        /// <param name="eventName">SlWorksOrder.EmailNotificationEvent</param>
        /// <returns></returns>
        public List<string> GetUserBccEmailList(SlPermission.PermissionObjectType objectType, EmailNotificationEvent? eventName = null)
        {
            // Returns null, not an empty list, in three cases: the current user has no BCC rights
            // (Id 0), GetDetails returns null, or no right matches. Callers pass the result
            // straight to notification and email calls.
            List <string> emailBccList = null;
            if (SlUser.CurrentUser.BccRights.Id != 0)
            {
                var rights = SlUser.CurrentUser.BccRights.GetDetails();
                if (rights != null)
                {
                    // A right matches when its ObjectType equals objectType and its EventId equals
                    // the requested event, equals All (0), or is null. For example, with
                    // WorksOrderApproval (50), rights with EventId 50, 0 or null qualify and 52
                    // does not. With eventName null, only EventId 0 or null match.
                    var emailDetails = rights.Where(x => x.ObjectType == (int)objectType
                                                         &&(x.EventId == (int?)eventName
                                                         ||x.EventId == (int?)EmailNotificationEvent.All
                                                         ||x.EventId == null));
                    // Count() runs the filter once here, and Select with ToList runs it again. If
                    // no right matches, the list stays null.
                    if (emailDetails != null && emailDetails.Count() > 0)
                        emailBccList = emailDetails.Select(x => x.Email).ToList();
                }
            }
            return emailBccList;
        }
        #endregion

        #region Construction

        public SlWorksOrder() { }

        /// <summary>
        /// Creates an instance of SlWorksOrder class and assigns given id to _Id
        /// </summary>
        /// <param name="id"></param>
        public SlWorksOrder(int id) : base(id) { }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="order"></param>
        protected internal SlWorksOrder(BusinessLayer.Objects.WorksOrder order) : base(order) { }

        #endregion

        #region IAttributeContainer

        /// <summary>
        /// Casts each business attribute to ShSlAttribute into a new list. The list is empty, never
        /// null, when Target.Attributes is null, so the three filter methods below can call Where
        /// on it directly.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var list = new List<ShSlAttribute>();

            if(Target.Attributes != null)
            {
                foreach(var item in Target.Attributes)
                {
                    var attr = (ShSlAttribute)item;
                    list.Add(attr);
                }
            }

            return list;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            IEnumerable<ShSlAttribute> attrs = GetAttributes();
            // Where is deferred, so IsSearchable is read when the caller enumerates the result,
            // not when this method returns.
            return attrs.Where(m => m.IsSearchable);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            IEnumerable<ShSlAttribute> attrs = GetAttributes();
            return attrs.Where(m => m.IsExportable);
        }

        public IEnumerable<ShSlAttribute> GetPrintableAttributes()
        {
            IEnumerable<ShSlAttribute> attrs = GetAttributes();
            return attrs.Where(m => m.IsPrintable);
        }

        /// <summary>
        /// Requires both Target.Attributes and attributes to be non-null; a null in either throws
        /// NullReferenceException. With clear set to true, the existing attributes are removed
        /// before the new ones are added, so the result holds only the given ones.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear)
                Target.Attributes.Clear();

            foreach(var attr in attributes)
            {
                Target.Attributes.Add(attr);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            // Adds to Target.Attributes without a null check, so this needs the attribute
            // collection to already exist.
            Target.Attributes.Add(attribute);
        }

        #endregion

        #region AttachmentContainer

        public bool Save(out List<string> validationMessages, Guid guid = default(Guid))
        {
            // Validation messages and the success flag come entirely from Target.Save; this
            // wrapper sends no notifications on save.
            return Target.Save(out validationMessages, guid);
        }

        public ApproveValidationResult Approve(out List<string> validationMessages, Guid uniqueIdentifier, string buttonsHtml, string attachmentsHtml)
        {
            // The business result is cast to ApproveValidationResult by number, so
            // Target.Approve's codes must line up with this enum's values 0 to 5.
            // HandleApprovalResult may then rewrite the result before it is returned.
            var result = (ApproveValidationResult)Target.Approve(out validationMessages);
            HandleApprovalResult(ref result, validationMessages, uniqueIdentifier, buttonsHtml, attachmentsHtml);
            return (ApproveValidationResult)result;
        }
        /// <summary>
        /// Sends notifications only for two results. Success sends an approved notice. Authorize
        /// sends a finally-approved notice and turns the result into Success, so callers see
        /// Success for both. Any other result sends nothing and is returned unchanged.
        /// </summary>
        private void HandleApprovalResult(ref ApproveValidationResult result, List<string> validationMessages, Guid uniqueIdentifier, string buttonsHtml, string attachmentsHtml)
        {
            var manager = new SlNotification();

            SlUser requestedUser = new SlUser(Target.RequestedById);
            // The requester is loaded up front so that their email can be compared with the
            // current user's email in both branches.
            requestedUser.Load();

            if (result == ApproveValidationResult.Success)
            {
                // The requester is notified only if their email differs from the current user's,
                // compared exactly with case included, and IsValidUser holds. Otherwise null is
                // passed to every channel. IsValidUser loads the same user a second time.
                List<string> userEmail = (requestedUser.Email != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { requestedUser.Email } : null;
                const Notification.NotificationTypes notificationType = Notification.NotificationTypes.WorksOrderMyOrderApproved;

                // Channel order is standard notifications, then notification records, then email.
                // The first two receive the list before NotificationChannel.UsersToEmail replaces
                // it.
                manager.HanldeStandardExNotifications(
                    userEmail,
                    (int)notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    WorksOrderNumber);
                Notification.CreateForListOfUsers(
                    userEmail,
                    notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    objectCode: WorksOrderNumber);

                // From here on, userEmail is whatever UsersToEmail returns for this notification
                // type. Only the email below uses this list.
                userEmail = NotificationChannel.UsersToEmail(userEmail, notificationType);

                // Users with BCC rights for the approval event (50), for All, or with no event are
                // added as BCC. They first get notification records, and then their list is passed
                // through UsersToEmail in the same way as the requester's.
                var bccList = GetUserBccEmailList(SlPermission.PermissionObjectType.WorksOrderInstance, EmailNotificationEvent.WorksOrderApproval);
                Notification.CreateForListOfUsers(
                    bccList,
                    notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    objectCode: WorksOrderNumber);
                bccList = NotificationChannel.UsersToEmail(bccList, notificationType);

                // The approval email always uses the Generic rule type, whatever rule the order is
                // on.
                EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderApproval, Target.Id, 
                                               userEmail, bccList, approvalType : ApprovalRule.ApprovalRuleType.Generic);
            }
            else if (result == ApproveValidationResult.Authorize)
            {
                // The result is rewritten before any notification is sent, so the caller sees
                // Success even though this branch sends the finally-approved notice instead of the
                // approved one.
                result = ApproveValidationResult.Success;
                List<string> userEmail = (requestedUser.Email != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { requestedUser.Email } : null;
                const Notification.NotificationTypes notificationType = Notification.NotificationTypes.WorksOrderMyOrderFinallyApproved;

                manager.HanldeStandardExNotifications(
                    userEmail,
                    (int)notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    WorksOrderNumber);
                Notification.CreateForListOfUsers(
                    userEmail,
                    notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    objectCode: WorksOrderNumber);

                userEmail = NotificationChannel.UsersToEmail(userEmail, notificationType);
                // The BCC list here uses the authorisation event (52). It goes straight to the
                // email, with no CreateForListOfUsers or UsersToEmail call for the BCC users.
                var bccList = GetUserBccEmailList(SlPermission.PermissionObjectType.WorksOrderInstance, EmailNotificationEvent.WorksOrderAuthorisation);

                EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderAuthorisation, Target.Id, 
                                               userEmail, bccList, approvalType : ApprovalRule.ApprovalRuleType.Generic);
            }
        }

        /// <summary>
        /// Target.Forward runs first. The status check, the attachment list and the requester load
        /// that follow happen for every result, and notifications are sent only for Success and
        /// RequiredListedApproversError. An Error result is returned with nothing sent.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment, SlApprovalRule.ApprovalRuleType approvalType)
        {
            SlNotification manager = new SlNotification();
            ForwardValidationResult result = (ForwardValidationResult)Target.Forward(out validationMessages, comment);
            // Status is read after Target.Forward, so it reflects the state Forward left. It is
            // true for InCreation or InApprovalProcess and is passed to GetAttachedDocuments along
            // with the attachment-for-approval setting.
            bool isNotSubmitted = Status == WorksOrderStatus.InCreation || Status == WorksOrderStatus.InApprovalProcess;
            List<FileMetadata> attachments = GetAttachedDocuments(PcApplicationSettings.Instance.ApplicationSettings.IsAttachmentForApprovalEnabled, isNotSubmitted);
            SlUser requestedUser = new SlUser(Target.RequestedById);
            requestedUser.Load();

            if (result == ForwardValidationResult.Success)
            {
                // Each entry of Target.ForwardForApprovals is handled in turn. The approver gets
                // the request through all three channels, and an email carries the attachments,
                // the proxy name, the entry's own rule type and the comment.
                foreach (BusinessLayer.Objects.WorksOrderApproval item in Target.ForwardForApprovals)
                {
                    var worksOrderApproval = ((SlWorksOrderApproval)item);
                    //send forwarded notification to approver
                    List<string> userEmail = new List<string> { worksOrderApproval.UserEmail };
                    const Notification.NotificationTypes notificationType = BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderOrderApprovalRequestSentToMe;
                    manager.HanldeStandardExNotifications(
                        userEmail,
                        (int)notificationType,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        WorksOrderNumber, comment);
                    Notification.CreateForListOfUsers(
                        userEmail,
                        notificationType,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        objectCode: WorksOrderNumber,
                        comment: comment);
                    // Only the approver's email is replaced by the UsersToEmail result. The in-app
                    // calls above used the entry's UserEmail directly.
                    userEmail = NotificationChannel.UsersToEmail(userEmail, notificationType);

                    EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderRequest, Target.Id, 
                                                   userEmail, files: attachments,
                                                   asProxyOf: worksOrderApproval.AsProxyOfFullName, comments: comment, 
                                                   approvalType: (ApprovalRule.ApprovalRuleType)worksOrderApproval.ApprovalType, 
                                                   forwardedTo: worksOrderApproval.UserEmail);

                    //send notification to user who created works order
                    if (requestedUser.Email != SlUser.CurrentUser.Email && Target.ForwardForApprovals.Where(x => x.UserEmail == requestedUser.Email).FirstOrDefault() == null)
                    {
                        // This runs inside the loop. The requester is notified only if they are
                        // not the current user and are not one of the forward targets. With two
                        // approvers, the requester gets two forwarded notices, each naming that
                        // approver's UserId.
                        List<string> worksOrderUser = IsValidUser(Target.RequestedById) ? new List<string>() { requestedUser.Email } : null;

                        manager.HanldeStandardExNotifications(
                            worksOrderUser,
                            (int)BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderForwarded,
                            Id,
                            BusinessLayer.Base.EntityType.WorksOrder,
                            WorksOrderNumber, comment, worksOrderApproval.UserId);
                        
                        Notification.CreateForListOfUsers(
                            worksOrderUser,
                            BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderForwarded,
                            Id,
                            BusinessLayer.Base.EntityType.WorksOrder,
                            objectCode: WorksOrderNumber,
                            comment: comment,
                            userid: worksOrderApproval.UserId);

                        // The requester's email is sent to worksOrderUser without a UsersToEmail
                        // step. It carries the same attachments and approver details as the
                        // approver's request.
                        EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderRequestNotify, Target.Id,
                                                       worksOrderUser, files: attachments,
                                                       asProxyOf: worksOrderApproval.AsProxyOfFullName, comments: comment,
                                                       approvalType: (ApprovalRule.ApprovalRuleType)worksOrderApproval.ApprovalType,
                                                       forwardedTo: worksOrderApproval.UserEmail);                        
                    }
                }
            }

            // When the workflow wants a listed approver to act first, the requester is told about
            // an automatic approval error. This is skipped when the requester is the current user,
            // and here the emails are compared ignoring case by upper-casing both.
            if (result == ForwardValidationResult.RequiredListedApproversError)
            {
                if (requestedUser.Email.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
                {
                    List<string> userEmail = IsValidUser(Target.RequestedById) ? new List<string> { requestedUser.Email } : null;

                    manager.HanldeStandardExNotifications(
                        userEmail,
                        (int)BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderAutomaticApprovalError,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        WorksOrderNumber, comment);

                    Notification.CreateForListOfUsers(
                        userEmail,
                        BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderAutomaticApprovalError,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        objectCode: WorksOrderNumber,
                        comment: comment);

                    userEmail = NotificationChannel.UsersToEmail(userEmail, BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderAutomaticApprovalError);

                    EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.AutomaticApprovalError, Target.Id, userEmail);
                }
            }

            // The business result is returned as it came from Target.Forward; notification
            // outcomes do not change it.
            return result;
        }

        /// <summary>
        /// validationMessages always starts as a new list. When the requester is the current user,
        /// nothing is sent and true is returned. Otherwise only the email send decides the result.
        /// </summary>
        public bool SendOutOfTheOfficeNotification(out List<string> validationMessages)
        {
            var manager = new SlNotification();
            validationMessages = new List<string>();

            var result = true;
            if (Target.RequestedById != SlUser.CurrentUser.Id)
            {
                // The requester is loaded only for a positive id. IsValidUser also returns false
                // for ids of zero or below, so in that case userEmail is null.
                if (Target.RequestedById > 0)
                {
                    Target.RequestedBy.Load();
                }
                List<string> userEmail = IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedBy.Email } : null;
                manager.HanldeStandardExNotifications(
                    userEmail,
                    (int)BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderApprovalOutOfOfficeError,
                    Target.Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    WorksOrderNumber);

                Notification.CreateForListOfUsers(
                    userEmail,
                    BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderApprovalOutOfOfficeError,
                    Target.Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    objectCode: WorksOrderNumber);

                userEmail = NotificationChannel.UsersToEmail(userEmail, BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderApprovalOutOfOfficeError);
                // Only the email outcome sets result. The two earlier channels do not affect
                // whether the failure message is added.
                result = EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.ApprovalOutOfTheOfficeError, Target.Id, userEmail);
            }

            if (!result)
                validationMessages.Add(Local.GetString("WorksOrder", "EmailIsNotSent_Error_Message"));

            return result;
        }

        /// <summary>
        /// Only a Success from Target.Reject sends anything. The rejection comment goes to all
        /// three channels.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            SlNotification manager = new SlNotification();
            ApproveValidationResult result = (ApproveValidationResult)Target.Reject(out validationMessages, comments);

            if (result == ApproveValidationResult.Success)
            {
                SlUser requestedUser = new SlUser(Target.RequestedById);
                requestedUser.Load();
                // The same rule as in approval applies: the requester is skipped when they are the
                // current user by exact email match, or when IsValidUser is false.
                List<string> userEmail = (requestedUser.Email != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { requestedUser.Email } : null;
                const Notification.NotificationTypes notificationType = Notification.NotificationTypes.WorksOrderMyOrderRejected;

                manager.HanldeStandardExNotifications(
                    userEmail,
                    (int)notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    WorksOrderNumber, comments);
                Notification.CreateForListOfUsers(
                    userEmail,
                    notificationType,
                    Id,
                    BusinessLayer.Base.EntityType.WorksOrder,
                    objectCode: WorksOrderNumber,
                    comment: comments);
                
                userEmail = NotificationChannel.UsersToEmail(userEmail, notificationType);
                // The positional nulls fill the optional parameters before comments, so the
                // comment reaches the rejection email.
                EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderRejection, Target.Id, userEmail, null, null, null, null, comments);                
            }

            return result;
        }

        /// <summary>
        /// The requester is notified only when Target.Cancel succeeds and someone other than the
        /// requester cancelled, checked first by Id and then by email. The reason is included in
        /// the two in-app channels but not passed to the email.
        /// </summary>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            var manager = new SlNotification();
            BusinessLayer.Objects.User currentUser = (BusinessLayer.Objects.User)BusinessLayer.Objects.User.CurrentUser;
            // validationMessages comes straight from Target.Cancel. The notification steps below
            // add nothing to it.
            bool result = Target.Cancel(reasonForCancelling, out validationMessages);

            if (result)
            {
                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    SlUser requestedUser = new SlUser(Target.RequestedById);
                    requestedUser.Load();
                    List<string> userEmail = (requestedUser.Email != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { requestedUser.Email } : null;
                    const BusinessLayer.Objects.Notification.NotificationTypes notificationType = BusinessLayer.Objects.Notification.NotificationTypes.WorksOrderMyOrderCancelled;

                    manager.HanldeStandardExNotifications(
                        userEmail,
                        (int)notificationType,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        WorksOrderNumber, reasonForCancelling);
                    Notification.CreateForListOfUsers(
                        userEmail,
                        notificationType,
                        Id,
                        BusinessLayer.Base.EntityType.WorksOrder,
                        objectCode: WorksOrderNumber,
                        comment: reasonForCancelling);
                    userEmail = NotificationChannel.UsersToEmail(userEmail, notificationType);

                    EmailProxy.SendWorksOrderEmail(WorksOrderEmail.EmailType.WorksOrderCancellation, Target.Id, userEmail);
                }
            }

            return result;
        }

        public bool Update(out List<string> validationMessages)
        {
            // Unlike Save, Update takes no guid and simply returns Target's result and messages.
            return Target.Update(out validationMessages);
        }

        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            // Passing true attaches the file, and RemoveAttachment below passes false. Both use
            // the configured maximum total attachment size. Only FileMoveValidationResult.Success
            // gives true; other outcomes are reported only through validationMessages.
            return Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
        }

        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            return Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
        }

        public bool UploadDocument(FileMetadata file, out List<string> validationMessages)
        {
            // Any result other than FileUploadValidationResult.Success returns false, and the
            // detail is left in validationMessages.
            return Target.UploadFile(file, out validationMessages) == FileUploadValidationResult.Success;
        }

        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            // Any result other than FileDeleteValidationResult.Success returns false.
            return Target.DeleteFile(filename, out validationMessages) == FileDeleteValidationResult.Success;
        }

        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            // path is set by Target.DownloadFile, and true is returned only for
            // FileDownloadValidationResult.Success.
            return Target.DownloadFile(filename, out path, out validationMessages) == FileDownloadValidationResult.Success;
        }

        #endregion

        #region Static


        /// <summary>
        /// Builds and loads a fresh SlUser on every call, so each notification path that calls this
        /// loads the user again. Ids of zero or below return false without loading anything.
        /// </summary>
        public bool IsValidUser(int userID)
        {
            if (userID > 0)
            {
                SlUser requestedUser = new SlUser(userID);
                requestedUser.Load();
                return requestedUser.IsValidUser;
            }
            else
                return false;
        }
        /// <summary>
        /// Gets next working order approval rule step based on the current step.
        /// </summary>
        /// <param name="currentStep">The current validation step.</param>
        /// <returns>In case that it is the last step in the approval process it returns the current step.</returns>
        public SlApprovalRuleStep GetNextApprovalRuleStep(SlApprovalRuleStep currentStep)
        {
            // Passes the given step to Target, then casts the business step it returns back to
            // SlApprovalRuleStep.
            return (SlApprovalRuleStep)Target.GetNextApprovalRuleStep(currentStep);
        }

        /// <summary>
        /// Insert a record in the database when a Works Order is being printed
        /// </summary>
        /// <returns></returns>
        public bool InsertAuditTrailPrint()
        {
            // Delegates to Target and returns its success flag; nothing is changed on this
            // wrapper.
            return Target.InsertAuditTrailPrint();
        }
        #endregion

        #region Operators
        /// <summary>
        /// Operator implicitly converts SlWorksOrder to Order.
        /// </summary>
        public static implicit operator BusinessLayer.Objects.WorksOrder(SlWorksOrder slOrder)
        {
            // Null becomes null. Otherwise this returns the wrapper's own Target instance, so
            // changes made through the result show up in this wrapper.
            return slOrder == null ? null : slOrder.Target;
        }

        /// <summary>
        /// Operator implicitly converts Order to SlWorksOrder.
        /// </summary>
        public static implicit operator SlWorksOrder(BusinessLayer.Objects.WorksOrder order)
        {
            // Each conversion builds a new wrapper, so converting the same order twice gives two
            // wrappers that share one Target. AuditComment starts unset on each.
            return order == null ? null : new SlWorksOrder(order);
        }
        #endregion


        #region IRightsAdapter

        /// <summary>
        /// The rights checks below all delegate to Target. This wrapper adds no checks of its own.
        /// </summary>
        public bool CanDuplicate()
        {
            return Target.CanDuplicate();
        }

        public bool CanCancel()
        {
            return Target.CanCancel();
        }

        public bool CanApprove()
        {
            return Target.CanApprove();
        }

        public bool CanView()
        {
            return Target.CanView();
        }

        public bool CanEdit()
        {
            return Target.CanEdit();
        }

        public bool HasActiveCompany()
        {
            return Target.HasActiveCompany();
        }
        #endregion


        public VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition
        {
            // Exposes Target's container definition directly, with no wrapping.
            get { return Target.ContainerDefinition; }
        }

        public ShAttributeCollection Attributes
        {
            // Returns Target's own collection, so changes to it change the order's attributes,
            // just as AddAttributes does.
            get { return Target.Attributes; }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when the collection is null. loadValues is passed on to the
            // collection's Load.
            if (Attributes != null)
                Attributes.Load(loadValues);
        }
    }
}
