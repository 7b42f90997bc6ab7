/*
 * Wraps a business-layer PurchaseRequestOrder so the service layer can use it: almost every
 * property reads or writes the wrapped Target, and related entities are cast to their Sl types on
 * the way out. Most workflow methods (approve, forward, reject, cancel, receive, return, supplier
 * responses) call the Target's own operation first. Then, depending on its result, they build a
 * recipient list, pass it through SlNotification.HanldeStandardExNotifications,
 * Notification.CreateForListOfUsers and NotificationChannel.UsersToEmail, and send the matching
 * email through EmailProxy. SendRequest and Email work the other way round: they send the email
 * first and call the Target only if it went out. Goods receipt and return are checked item by item
 * by ValidateGoodsChangeInput before the Target is called. Implicit conversions let callers pass
 * either form where the other is expected.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Shared.Managers;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using System.Collections;
using VelneNix.Shared.WebCommon.ModelValidators.Attributes;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Holds no fields of its own: all order state lives in the Target entity supplied by SlObject,
    /// and converting to PurchaseRequestOrder hands back that same Target. ISinglePrimaryKeyEntity
    /// is met through Id, and IAttributeContainer through the attribute members near the end of the
    /// class.
    /// </summary>
    public class SlPurchaseRequestOrder : SlObject<PurchaseRequestOrder>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Fields and Properties
        public string DepartmentCode
        {
            get => Target.DepartmentCode;
            set => Target.DepartmentCode = value;
        }

        /// <summary>
        /// Several methods below treat an Id of 0 as an order with nothing to load: they return
        /// null or skip the reload.
        /// </summary>
        public int Id => Target.Id;

        #region Order

        /// <summary>
        /// Notifications and messages use OrderNumber ?? RequisitionNumber as the order reference,
        /// so this number is shown only while OrderNumber is null.
        /// </summary>
        public string RequisitionNumber
        {
            get { return Target.RequisitionNumber; }
        }

        public string OrderNumber
        {
            get { return Target.OrderNumber; }
        }

        /// <summary>
        /// Nullable, unlike DepartmentName below, which model validation requires. SendRequest
        /// passes this value as the entity id of department notifications.
        /// </summary>
        public int? DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        /// <summary>
        /// Required by model validation on this wrapper; the setter itself passes any value,
        /// including null, on to Target.
        /// </summary>
        [Required]
        public string DepartmentName
        {
            get { return Target.DepartmentName; }
            set { Target.DepartmentName = value; }
        }

        public int? CompanyId
        {
            get { return Target.CompanyId; }
            set { Target.CompanyId = value; }
        }

        public string CompanyCode
        {
            get { return Target.CompanyCode; }
            set { Target.CompanyCode = value; }
        }

        public int? SupplierId
        {
            get { return Target.SupplierId; }
            set { Target.SupplierId = value; }
        }

        /// <summary>
        /// The StringLength and Required attributes are checked by model validation on this
        /// wrapper, not by the setter, which forwards any value unchanged.
        /// </summary>
        [StringLength(100)]
        [Required]
        public string SupplierName
        {
            get { return Target.SupplierName; }
            set { Target.SupplierName = value; }
        }

        [StringLength(100)]
        public string SupplierCode
        {
            get { return Target.SupplierCode; }
            set { Target.SupplierCode = value; }
        }

        [StringLength(200)]
        public string SupplierAddress
        {
            get { return Target.SupplierAddress; }
            set { Target.SupplierAddress = value; }
        }

        /// <summary>
        /// ConvertEmptyStringToNull = false makes model binding keep an empty input as an empty
        /// string rather than null. The same applies to the email, fax and FAO fields below.
        /// </summary>
        [StringLength(50)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string SupplierPhone
        {
            get { return Target.SupplierPhone; }
            set { Target.SupplierPhone = value; }
        }

        [StringLength(100)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string SupplierEmail
        {
            // Email reads this value, and HandleApprovalResult reads it for the automatic supplier
            // email after authorisation. A blank or whitespace value there stops that email.
            get { return Target.SupplierEmail; }
            set { Target.SupplierEmail = value; }
        }

        [StringLength(50)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string SupplierFax
        {
            get { return Target.SupplierFax; }
            set { Target.SupplierFax = value; }
        }

        [StringLength(50)]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string SupplierFAO
        {
            get { return Target.SupplierFAO; }
            set { Target.SupplierFAO = value; }
        }

        public int? DeliveryId
        {
            get { return Target.DeliveryId; }
            set { Target.DeliveryId = value; }
        }

        /// <summary>
        /// Required, and capped at 30 characters, a shorter cap than the 200 on DeliveryAddress.
        /// </summary>
        [StringLength(30)]
        [Required]
        public string DeliveryName
        {
            get { return Target.DeliveryName; }
            set { Target.DeliveryName = value; }
        }

        /// <summary>
        /// RequiredIf makes the address required only while FromPunchOut is false; a punch-out
        /// order may leave it empty.
        /// </summary>
        [StringLength(200)]
        [RequiredIf("FromPunchOut", false)]
        public string DeliveryAddress
        {
            get { return Target.DeliveryAddress; }
            set { Target.DeliveryAddress = value; }
        }

        /// <summary>
        /// Required and capped at 20 characters by model validation.
        /// </summary>
        [StringLength(20)]
        [Required]
        public string DeliveryPhone
        {
            get { return Target.DeliveryPhone; }
            set { Target.DeliveryPhone = value; }
        }

        /// <summary>
        /// Converts between this class's PaidBy and PurchaseRequestOrder.PaidBy by underlying
        /// number, so both enums must keep the same values (Supplier 0 through NoDelivery 4). A
        /// number named on only one side still converts, but has no named member on the other.
        /// </summary>
        public PaidBy DeliveryPaidBy
        {
            get { return (PaidBy)Target.DeliveryPaidBy; }
            set { Target.DeliveryPaidBy = (PurchaseRequestOrder.PaidBy)value; }
        }

        /// <summary>
        /// Non-nullable, unlike ConfirmedDeliveryDate, which holds the date a supplier confirms
        /// through SupplierUpdateDeliveryDate.
        /// </summary>
        public DateTime DeliveryDate
        {
            get { return Target.DeliveryDate; }
            set { Target.DeliveryDate = value; }
        }

        public int TermId
        {
            get { return Target.TermId; }
            set { Target.TermId = value; }
        }

        public string Terms
        {
            get { return Target.Terms; }
            set { Target.Terms = value; }
        }

        public string VatStatus
        {
            get { return Target.VatStatus; }
            set { Target.VatStatus = value; }
        }

        public decimal CurrencyConvRate
        {
            get { return Target.CurrencyConvRate; }
            set { Target.CurrencyConvRate = value; }
        }

        public string Currency
        {
            get { return Target.Currency; }
        }

        public string BaseCurrencyName
        {
            get { return Target.BaseCurrencyName; }
        }

        public string BaseCurrencySymbol
        {
            get { return Target.BaseCurrencySymbol; }
        }

        /// <summary>
        /// SendRequest puts this symbol directly in front of each formatted amount, with no space,
        /// when it builds the budget request text.
        /// </summary>
        public string OrderCurrencySymbol
        {
            get { return Target.OrderCurrencySymbol; }
            set { Target.OrderCurrencySymbol = value; }
        }

        public string Comments
        {
            get { return Target.Comments; }
            set { Target.Comments = value; }
        }

        public string SupplierComments
        {
            get { return Target.SupplierComments; }
            set { Target.SupplierComments = value; }
        }

        /// <summary>
        /// Excludes tax; TotalIncludingTax adds Tax on top of this value.
        /// </summary>
        public decimal OrderTotal
        {
            get { return Target.OrderTotal; }
            set { Target.OrderTotal = value; }
        }

        /// <summary>
        /// Cast by number to and from PurchaseRequestOrder.PurchaseOrderStatus, so the two enums
        /// must keep matching values, as with DeliveryPaidBy.
        /// </summary>
        public PurchaseOrderStatus Status
        {
            get { return (PurchaseOrderStatus)Target.Status; }
            set { Target.Status = (PurchaseRequestOrder.PurchaseOrderStatus)value; }
        }

        /// <summary>
        /// The notification methods pass this to IsValidUser and compare it with
        /// SlUser.CurrentUser.Id to decide whether the requester is told about a change.
        /// </summary>
        public int RequestedById
        {
            get { return Target.RequestedById; }
            set { Target.RequestedById = value; }
        }

        public string RequestedFirstName
        {
            get { return Target.RequestedFirstName; }
        }

        public string RequestedLastName
        {
            get { return Target.RequestedLastName; }
        }

        public string RequestedByFullName
        {
            get { return Target.RequestedByFullName; }
        }

        /// <summary>
        /// Compared with the current user's email, case-sensitively in most methods and ignoring
        /// case in Forward's error branch and SendOutOfTheOfficeNotification, so the requester is
        /// not notified about their own actions.
        /// </summary>
        public string RequestedEmail
        {
            get { return Target.RequestedEmail; }
        }

        public DateTime RequestedDate
        {
            get { return Target.RequestedDate; }
        }

        public int? AuthorizedById
        {
            get { return Target.AuthorizedById; }
            set { Target.AuthorizedById = value; }
        }

        public string AuthorizedFirstName
        {
            get { return Target.AuthorizedFirstName; }
        }

        public string AuthorizedLastName
        {
            get { return Target.AuthorizedLastName; }
        }

        public string AuthorizedByFullName
        {
            get { return Target.AuthorizedByFullName; }
        }

        public string AuthorizedEmail
        {
            get { return Target.AuthorizedEmail; }
        }

        public DateTime? AuthorizedDate
        {
            get { return Target.AuthorizedDate; }
        }

        public DateTime? BudgetingDate
        {
            get { return Target.BudgetingDate; }
            set { Target.BudgetingDate = value; }
        }

        public int? ForwardToId
        {
            get { return Target.ForwardToId; }
            set { Target.ForwardToId = value; }
        }

        public string ForwardToFirstName
        {
            get { return Target.ForwardToFirstName; }
        }

        public string ForwardToLastName
        {
            get { return Target.ForwardToLastName; }
        }

        public string ForwardToFullName
        {
            get { return Target.ForwardToFullName; }
        }

        public string ForwardToEmail
        {
            get { return Target.ForwardToEmail; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
        }

        public int? RejectedById
        {
            get { return Target.RejectedById; }
            set { Target.RejectedById = value; }
        }

        /// <summary>
        /// Reject, SendOrderBackToRequester and Cancel compare the requester's email with this
        /// value, case-sensitively, when they build the recipient list.
        /// </summary>
        public string RejectedByEmail
        {
            get { return Target.RejectedByEmail; }
        }

        public string RejectedByFirstName
        {
            get { return Target.RejectedByFirstName; }
        }

        public string RejectedByLastName
        {
            get { return Target.RejectedByLastName; }
        }

        public string RejectedByFullName
        {
            get { return Target.RejectedByFullName; }
        }

        public DateTime? RejectedDate
        {
            get { return Target.RejectedDate; }
        }
  
        public int? AmendmentById
        {
            get { return Target.AmendmentById; }
            set { Target.AmendmentById = value; }
        }

        public string AmendmentByEmail
        {
            get { return Target.AmendmentByEmail; }
        }

        public string AmendmentByFirstName
        {
            get { return Target.AmendmentByFirstName; }
        }

        public string AmendmentByLastName
        {
            get { return Target.AmendmentByLastName; }
        }

        public string AmendmentByFullName
        {
            get { return Target.AmendmentByFullName; }
        }

        public int? CancelledById
        {
            get { return Target.CancelledById; }
            set { Target.CancelledById = value; }
        }

        public string CancelledFirstName
        {
            get { return Target.CancelledFirstName; }
        }

        public string CancelledLastName
        {
            get { return Target.CancelledLastName; }
        }

        public string CancelledEmail
        {
            get { return Target.CancelledEmail; }
        }

        public string CancelledByFullName
        {
            get { return Target.CancelledByFullName; }
        }

        public DateTime? CancelledDate
        {
            get { return Target.CancelledDate; }
        }

        public int SageImported
        {
            get { return Target.SageImported; }
            set { Target.SageImported = value; }
        }

        public string EditComment
        {
            get { return Target.EditComment; }
            set { Target.EditComment = value; }
        }

        /// <summary>
        /// HandleApprovalResult emails the supplier automatically on authorisation only when this
        /// is null, so an order with an edit parent is not sent that way.
        /// </summary>
        public int? EditParentId
        {
            get { return Target.EditParentId; }
            set { Target.EditParentId = value; }
        }

        public int? EditByUserId
        {
            get { return Target.EditByUserId; }
            set { Target.EditByUserId = value; }
        }

        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
            set { Target.EditRevisionNumber = value; }
        }

        /// <summary>
        /// Cast by number to and from the business-layer PurchaseOrderEditStatus, whose values run
        /// from Current 1 to Rejected 4.
        /// </summary>
        public PurchaseOrderEditStatus EditStatus
        {
            get { return (PurchaseOrderEditStatus)Target.EditStatus; }
            set { Target.EditStatus = (PurchaseRequestOrder.PurchaseOrderEditStatus)value; }
        }

        public int? EditPendingChangeId
        {
            get { return Target.EditPendingChangeId; }
            set { Target.EditPendingChangeId = value; }
        }

        public int? DuplicateOfId
        {
            get { return Target.DuplicateOfId; }
            set { Target.DuplicateOfId = value; }
        }
        public string DuplicateOfNumber
        {
            get { return Target.DuplicateOfNumber; }
            set { Target.DuplicateOfNumber = value; }
        }

        /// <summary>
        /// Read-only and nullable. The approval-step lookups below use
        /// Target.CalculatedOrderTotalBaseCurrency instead of this value.
        /// </summary>
        public decimal? OrderTotalBaseCurrency
        {
            get { return (Target.OrderTotalBaseCurrency); }
        }

        public int BaseCurrencyId
        {
            get { return Target.BaseCurrencyId; }
            set { Target.BaseCurrencyId = value; }
        }

        public int OrderCurrencyId
        {
            get { return Target.OrderCurrencyId; }
            set { Target.OrderCurrencyId = value; }
        }

        public decimal TotalQuantityReceived
        {
            get { return Target.TotalQuantityReceived; }
        }

        public decimal TotalQuantityOrdered
        {
            get { return Target.TotalQuantityOrdered; }
        }

        public bool AlreadyEmailed
        {
            get { return Target.AlreadyEmailed; }
        }

        public OrderAuditTrail AmendmentAuditTrail
        {
            get { return Target.AmendmentAuditTrail; }
        }

        public bool IsOpened
        {
            get { return Target.IsOpened; }
        }

        public bool IsClosed
        {
            get { return Target.IsClosed; }
        }

        public string CompanyNameCode
        {
            get { return Target.CompanyNameCode; }
            set { Target.CompanyNameCode = value; }
        }

        /// <summary>
        /// Required by model validation, as is SupplierNameCode below, while CompanyNameCode
        /// carries no such attribute.
        /// </summary>
        [Required]
        public string DepartmentNameCode
        {
            get { return Target.DepartmentNameCode; }
            set { Target.DepartmentNameCode = value; }
        }

        [Required]
        public string SupplierNameCode
        {
            get { return Target.SupplierNameCode; }
            set { Target.SupplierNameCode = value; }
        }

        public string SupplierCodeCompanyCode
        {
            get { return Target.SupplierCodeCompanyCode; }
        }

        /// <summary>
        /// Returns true only when the two strings are equal by ordinal, case-sensitive comparison.
        /// Two nulls count as equal, while "A@x" and "a@x" do not.
        /// </summary>
        public bool SplitRecipients(string emailaddress, string emailToCompareWith)
        {
            return emailaddress == emailToCompareWith;
        }

        public string AuditComment
        {
            get { return Target.AuditComment; }
            set { Target.AuditComment = value; }
        }

        /// <summary>
        /// GetApprovers uses this step id when it is set, and asks GetNextApprovalRuleStep for a
        /// step only when it is null.
        /// </summary>
        public int? CurrentApprovalRuleStepId
        {
            get { return Target.CurrentApprovalRuleStepId; }
            set { Target.CurrentApprovalRuleStepId = value; }
        }

        /// <summary>
        /// GetSpecificApprovers reads Id from this step, so a current step must be set before that
        /// method is called.
        /// </summary>
        public SlApprovalRuleStep CurrentApprovalRuleStep
        {
            get { return (SlApprovalRuleStep)Target.CurrentApprovalRuleStep; }
            set { Target.CurrentApprovalRuleStep = value; }
        }

        public bool IsLastApprovalInStep
        {
            get { return Target.IsLastApprovalInStep; }
            set { Target.IsLastApprovalInStep = value; }
        }

        public bool IsInvoicingManuallyCompleted
        {
            get { return Target.IsInvoicingManuallyCompleted; }
            set { Target.IsInvoicingManuallyCompleted = value; }
        }

        public int? InvoicingManuallyCompletedBy
        {
            get { return Target.InvoicingManuallyCompletedBy; }
            set { Target.InvoicingManuallyCompletedBy = value; }
        }

        public string InvoicingManuallyCompletedComment
        {
            get { return Target.InvoicingManuallyCompletedComment; }
            set { Target.InvoicingManuallyCompletedComment = value; }
        }

        public bool? Seen
        {
            get { return Target.Seen; }
            set { Target.Seen = value; }
        }

        /// <summary>
        /// Cast by number to and from PurchaseRequestOrder.SupplierAcceptStatus. StatusToString
        /// reads it only for Sent orders.
        /// </summary>
        public SupplierAcceptStatus SupplierPOStatus
        {
            get { return (SupplierAcceptStatus)Target.SupplierPOStatus; }
            set { Target.SupplierPOStatus = (PurchaseRequestOrder.SupplierAcceptStatus)value; }
        }

        public DateTime? ConfirmedDeliveryDate
        {
            get { return Target.ConfirmedDeliveryDate; }
            set { Target.ConfirmedDeliveryDate = value; }
        }

        public Guid Guid
        {
            get { return Target.Guid; }
            set { Target.Guid = value; }
        }

        public string MasterDepartmentNameCode
        {
            get { return Target.MasterDepartmentNameCode; }
        }

        public bool IsQuickApproval
        {
            get { return Target.IsQuickApproval; }
            set { Target.IsQuickApproval = value; }
        }

        /// <summary>
        /// Builds the display text for Status. A Sent order gets a supplier-specific text, chosen
        /// from SupplierPOStatus, only when the TrackIfSupplierHasOpenedEmail setting is on and
        /// SupplierId is set; every other case falls back to Status.ToLocalizedString(). Example:
        /// Status Sent, SupplierId 12 and SupplierPOStatus POViewed give the SentSeen resource
        /// text, while the same order with SupplierId null gives the plain Sent text.
        /// </summary>
        public string StatusToString
        {
            get
            {
                if (Status == SlPurchaseRequestOrder.PurchaseOrderStatus.Sent)
                {
                    // Both conditions must hold; with tracking off or no supplier,
                    // SupplierPOStatus is ignored.
                    if (PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail && this.SupplierId != null)
                    {
                        switch (this.SupplierPOStatus)
                        {
                            // Each resource key is looked up in the Model set exactly as written.
                            case SupplierAcceptStatus.POPrinted:
                                return Local.GetString("Model", "SlPurchaseRequestOrder_PurchaseOrderStatus_SentPrinted");
                            case SupplierAcceptStatus.PONotViewed:
                                return Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentNotSeen");
                            case SupplierAcceptStatus.POViewed:
                                return Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentSeen");
                            case SupplierAcceptStatus.POAccepted:
                                return Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentAccepted");
                            case SupplierAcceptStatus.PORejected:
                                return Local.GetString("Model", "PurchaseRequestOrder_PurchaseOrderStatus_SentRejected");
                            // A SupplierPOStatus outside the five named members, such as 0, falls
                            // back to the plain status text.
                            default:
                        return Status.ToLocalizedString();
                        }
                    }
                }
                return Status.ToLocalizedString();



            }
         }

        public string PunchOutExternalReference
        {
            get { return Target.PunchOutExternalReference; }
            set { Target.PunchOutExternalReference = value; }
        }

        /// <summary>
        /// Controls the RequiredIf check on DeliveryAddress.
        /// </summary>
        public bool FromPunchOut
        {
            get { return Target.FromPunchOut; }
            set { Target.FromPunchOut = value; }
        }

        public decimal? Tax
        {
            get { return Target.Tax; }
            set { Target.Tax = value; }
        }

        /// <summary>
        /// A null Tax counts as 0. OrderTotal 250.00 with Tax null gives 250.00; with Tax 50.00 it
        /// gives 300.00.
        /// </summary>
        public decimal TotalIncludingTax
        {
            get { return Tax.GetValueOrDefault() + OrderTotal; }
        }

        public string SupplierInvoiceTemplateIdentifier
        {
            get { return Target.SupplierInvoiceTemplateIdentifier; }
            set { Target.SupplierInvoiceTemplateIdentifier = value; }
        }
        #endregion

        #region Department

        /// <summary>
        /// As with the other related-entity properties below, the getter casts the business object
        /// to its Sl type and the setter hands the Sl object back to Target. How null is handled
        /// depends on the conversion defined on each Sl type.
        /// </summary>
        public SlDepartment Department
        {
            get { return (SlDepartment)Target.Department; }
            set { Target.Department = value; }
        }

        #endregion

        #region Company

        public SlCompany Company
        {
            get { return (SlCompany)Target.Company; }
            set { Target.Company = value; }
        }

        #endregion

        #region Supplier

        public SlSupplier Supplier
        {
            get { return (SlSupplier)Target.Supplier; }
            set { Target.Supplier = value; }
        }

        #endregion

        #region DeliveryLocation

        public SlDeliveryLocation DeliveryLocation
        {
            get { return (SlDeliveryLocation)Target.DeliveryLocation; }
            set { Target.DeliveryLocation = value; }
        }

        #endregion

        #region ChargeTo

        /// <summary>
        /// Same wrapping pattern, with SlChargeTo.
        /// </summary>
        public SlChargeTo ChargeTo
        {
            get { return (SlChargeTo)Target.ChargeTo; }
            set { Target.ChargeTo = value; }
        }

        #endregion

        #region BaseCurrency

        public SlCurrency BaseCurrency
        {
            get { return (SlCurrency)Target.BaseCurrency; }
            set { Target.BaseCurrency = value; }
        }

        #region OrderCurrency

        public SlCurrency OrderCurrency
        {
            get { return (SlCurrency)Target.OrderCurrency; }
            set { Target.OrderCurrency = value; }
        }

        #endregion

        #endregion

        #region Term

        public SlTerm Term
        {
            get { return (SlTerm)Target.Term; }
            set { Target.Term = value; }
        }

        #endregion

        #region RequestedBy

        public SlUser RequestedBy
        {
            get { return (SlUser)Target.RequestedBy; }
            set { Target.RequestedBy = value; }
        }

        #endregion

        #region AuthorizedBy

        public SlUser AuthorizedBy
        {
            get { return (SlUser)Target.AuthorizedBy; }
            set { Target.AuthorizedBy = value; }
        }

        #endregion

        #region ForwardTo

        public SlUser ForwardTo
        {
            get { return (SlUser)Target.ForwardTo; }
            set { Target.ForwardTo = value; }
        }

        #endregion

        #region RejectedBy

        public SlUser RejectedBy
        {
            get { return (SlUser)Target.RejectedBy; }
            set { Target.RejectedBy = value; }
        }
        #endregion

        #region CancelledBy
        public SlUser CancelledBy
        {
            get { return (SlUser)Target.CancelledBy; }
            set { Target.CancelledBy = value; }
        }

        #endregion

        public bool IsAutomaticForward
        {
            get { return Target.IsAutomaticForward; }
            set { Target.IsAutomaticForward = value; }
        }

        public bool UseSupplierOrderAuditTrailMessage
        {
            get { return Target.UseSupplierOrderAuditTrailMessage; }
            set { Target.UseSupplierOrderAuditTrailMessage = value; }
        }

        public Guid EmailGuidForOrderAuditTrail
        {
            get { return Target.EmailGuidForOrderAuditTrail; }
            set { Target.EmailGuidForOrderAuditTrail = value; }
        }

        #region InvoiceItems
        /// <summary>
        /// False for an order with Id 0. Otherwise each read calls InvoiceItems.Load() again and
        /// returns that call's result, so reading this property reloads the invoice items every
        /// time.
        /// </summary>
        public bool IsInvoiced =>Target.Id==0? false: Target.InvoiceItems.Load() ? true : false;

        #endregion

        /// <summary>
        /// Email passes this flag on to EmailProxy.SendPurchaseOrderToSupplierEmail.
        /// </summary>
        public bool IncludeReasonForCancelling
        {
            get { return Target.IncludeReasonForCancelling; }
            set { Target.IncludeReasonForCancelling = value; }
        }

        #region ForwardForApprovals

        /// <summary>
        /// Creates the collection on first use. Forward reads Target.ForwardForApprovals after the
        /// Target's Forward call to decide who receives approval requests.
        /// </summary>
        public void AddForwardForApproval(SlPurchaseOrderApproval item)
        {
            if (Target.ForwardForApprovals == null)
                Target.ForwardForApprovals = new PurchaseOrderApprovalCollection();
            Target.ForwardForApprovals.Add(item);
        }

        #endregion

        #region Collections

        /// <summary>
        /// Returns null for an order with Id 0. Without reload it wraps whatever
        /// Target.InvoiceItems holds now. With reload it calls Load first and returns null when
        /// Load reports false. Callers must therefore handle null in both the unsaved case and the
        /// failed-load case.
        /// </summary>
        public IEnumerable<SlInvoiceItem> GetInvoiceItems(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            if (!reload)
                return SlInvoiceItemCollection.FillList(Target.InvoiceItems);
            return Target.InvoiceItems.Load() ? SlInvoiceItemCollection.FillList(Target.InvoiceItems) : null;
        }

        /// <summary>
        /// Does not create Target.InvoiceItems when it is null: it hands the current collection,
        /// null or not, to SlInvoiceItemCollection.AddItems, and clear is passed through to that
        /// helper.
        /// </summary>
        public void AddInvoiceItems(IEnumerable<SlInvoiceItem> items, bool clear = false)
        {
            SlInvoiceItemCollection.AddItems(Target.InvoiceItems, items, clear);
        }

        /// <summary>
        /// Creates the collection when it is null, so the first single add still has a list to go
        /// into.
        /// </summary>
        public void AddInvoiceItem(SlInvoiceItem item)
        {
            if (Target.InvoiceItems == null)
                Target.InvoiceItems = new InvoiceItemCollection();
            Target.InvoiceItems.Add(item);
        }

        /// <summary>
        /// Follows the same null, reload and failed-load rules as GetInvoiceItems, over
        /// Target.AuditTrails.
        /// </summary>
        public IEnumerable<SlOrderAuditTrail> GetAuditTrails(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            if (!reload)
                return SlOrderAuditTrailCollection.FillList(Target.AuditTrails);
            return Target.AuditTrails.Load() ? SlOrderAuditTrailCollection.FillList(Target.AuditTrails) : null;
        }

        /// <summary>
        /// Passes Target.AuditTrails as it stands to the helper, without creating it first.
        /// </summary>
        public void AddAuditTrails(IEnumerable<SlOrderAuditTrail> items, bool clear = false)
        {
            SlOrderAuditTrailCollection.AddItems(Target.AuditTrails, items, clear);
        }

        public void AddAuditTrail(SlOrderAuditTrail item)
        {
            if (Target.AuditTrails == null)
                Target.AuditTrails = new OrderAuditTrailCollection();
            Target.AuditTrails.Add(item);
        }

        /// <summary>
        /// Follows the same pattern as GetInvoiceItems, over Target.Approvals.
        /// </summary>
        public IEnumerable<SlPurchaseOrderApproval> GetApprovals(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            if (!reload)
                return SlPurchaseOrderApprovalCollection.FillList(Target.Approvals);
            return Target.Approvals.Load() ? SlPurchaseOrderApprovalCollection.FillList(Target.Approvals) : null;
        }

        public void AddApprovals(IEnumerable<SlPurchaseOrderApproval> items, bool clear = false)
        {
            SlPurchaseOrderApprovalCollection.AddItems(Target.Approvals, items, clear);
        }

        public void AddApproval(SlPurchaseOrderApproval item)
        {
            if (Target.Approvals == null)
                Target.Approvals = new PurchaseOrderApprovalCollection();
            Target.Approvals.Add(item);
        }

        /// <summary>
        /// Follows the same pattern as GetInvoiceItems, over Target.Accounts.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrderAccount> GetAccounts(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            if (!reload)
                return SlPurchaseRequestOrderAccountCollection.FillList(Target.Accounts);
            return Target.Accounts.Load() ? SlPurchaseRequestOrderAccountCollection.FillList(Target.Accounts) : null;
        }

        /// <summary>
        /// Passes Target.Accounts as it stands to the helper, without creating it when null.
        /// </summary>
        public void AddPurchaseOrderAccounts(IEnumerable<SlPurchaseRequestOrderAccount> items, bool clear = false)
        {
            SlPurchaseRequestOrderAccountCollection.AddItems(Target.Accounts, items, clear);
        }

        public void AddPurchaseOrderAccount(SlPurchaseRequestOrderAccount item)
        {
            if (Target.Accounts == null)
                Target.Accounts = new PurchaseRequestOrderAccountCollection();
            Target.Accounts.Add(item);
        }

        /// <summary>
        /// Unlike the other getters, this one does not return null for an unsaved order and ignores
        /// Load's result. reload takes effect only when Id is not 0; an order with Id 0 just wraps
        /// the items already on Target. ValidateGoodsChangeInput calls this with reload true, so
        /// its checks use stored quantities.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrderItem> GetOrderItems(bool reload = false)
        {
            if (Target.Id != 0 && reload)
                Target.OrderItems.Load();
            return SlPurchaseRequestOrderItemCollection.FillList(Target.OrderItems);
        }

        /// <summary>
        /// Creates the collection when it is null before delegating, so the first batch is kept on
        /// an order that has no item list yet.
        /// </summary>
        public void AddOrderItems(IEnumerable<SlPurchaseRequestOrderItem> items, bool clear = false)
        {
            if (Target.OrderItems == null)
                Target.OrderItems = new PurchaseRequestOrderItemCollection();
            SlPurchaseRequestOrderItemCollection.AddItems(Target.OrderItems, items, clear);
        }

        public void AddOrderItem(SlPurchaseRequestOrderItem item)
        {
            if (Target.OrderItems == null)
                Target.OrderItems = new PurchaseRequestOrderItemCollection();
            Target.OrderItems.Add(item);
        }

        /// <summary>
        /// Follows the same pattern as GetInvoiceItems, over Target.Revisions.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrder> GetRevisions(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            if (!reload)
                return SlPurchaseRequestOrderCollection.FillList(Target.Revisions);
            return Target.Revisions.Load() ? SlPurchaseRequestOrderCollection.FillList(Target.Revisions) : null;
        }

        public void AddRevisions(IEnumerable<SlPurchaseRequestOrder> items, bool clear = false)
        {
            SlPurchaseRequestOrderCollection.AddItems(Target.Revisions, items, clear);
        }

        public void AddRevision(SlPurchaseRequestOrder item)
        {
            if (Target.Revisions == null)
                Target.Revisions = new PurchaseRequestOrderCollection();
            Target.Revisions.Add(item);
        }

        public SlPurchaseRequestOrder PendingChange
        {
            get { return (SlPurchaseRequestOrder)Target.PendingChange; }
        }

        public SlPurchaseRequestOrder ParentOrder
        {
            get { return (SlPurchaseRequestOrder)Target.ParentOrder; }
        }

        #endregion

        #region Approvers

        /// <summary>
        /// Returns null for an order with Id 0. The step is CurrentApprovalRuleStepId when it is
        /// set. Otherwise it is the step GetNextApprovalRuleStep returns for no current step and
        /// the calculated base-currency total; if that call returns null, reading .Id throws. The
        /// PurchaseOrderApprovers filter receives the order Id and that step id.
        /// </summary>
        public IEnumerable<SlUser> GetApprovers()
        {
            if (Target.Id == 0)
                return null;

            int? stepId = CurrentApprovalRuleStepId ?? Target.GetNextApprovalRuleStep(null, Target.CalculatedOrderTotalBaseCurrency).Id;
            // Sorts ascending on the first name joined directly to the last name, with no
            // separator. All the approver queries below use the same page settings.
            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.PurchaseOrderApprovers, new object[] { Id, stepId });
        }

        /// <summary>
        /// Has the same guard and descriptor as GetApprovers, but the PurchaseOrderAllApprovers
        /// filter gets only the order Id and no step id.
        /// </summary>
        public IEnumerable<SlUser> GetAllApprovers()
        {
            if (Target.Id == 0)
                return null;

            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.PurchaseOrderAllApprovers, new object[] { Id });
        }

        /// <summary>
        /// Has no guard for an order with Id 0. The Capital rule type maps to the CapitalApprover
        /// permission type, and every other type maps to SpecificApprover. The filter gets the
        /// order Id, that permission type and CurrentApprovalRuleStep.Id, so a current step must be
        /// set before calling.
        /// </summary>
        public IEnumerable<SlUser> GetSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };
            var permissionObjectType = approvalRuleType == SlApprovalRule.ApprovalRuleType.Capital
                ? Permission.PermissionObjectType.CapitalApprover
                : Permission.PermissionObjectType.SpecificApprover;
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.PurchaseOrderSpecificApprovers, new object[] { Id, permissionObjectType, CurrentApprovalRuleStep.Id });
        }

        /// <summary>
        /// Passes the rule type itself as an int, with no permission-type mapping and no step id.
        /// There is no guard for an order with Id 0.
        /// </summary>
        public IEnumerable<SlUser> GetAllSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.PurchaseOrderAllSpecificApprovers, new object[] { Id, (int)approvalRuleType });
        }

        /// <summary>
        /// The filter receives SlUser.CurrentUser.Id along with the order Id, so the result is tied
        /// to the signed-in user as well as to this order.
        /// </summary>
        public IEnumerable<SlAccount> GetBreachedAccounts()
        {
            if (Target.Id == 0)
                return null;

            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1
            };
            return SlAccountCollection.Load(descriptor, SlAccountCollection.Filter.BreachedByPurchaseOrder, new object[] { Id, SlUser.CurrentUser.Id });
        }

        /// <summary>
        /// Reads the current user's BCC rights rather than this order's data. It returns null when
        /// the rights record has Id 0, when details are null, or when nothing matches. A detail
        /// matches when its ObjectType equals objectType and its EventId equals the requested
        /// event, is 0 or is null. Example: PurchaseOrderApproval matches details whose EventId is
        /// that event's number, 0 or null.
        /// </summary>
        public List<string> GetUserBccEmailList(SlPermission.PermissionObjectType objectType, EmailNotificationEvent? eventName = null)
        {
            if (SlUser.CurrentUser.BccRights.Id != 0)
            {
                var details = SlUser.CurrentUser.BccRights.GetDetails(false);
                if (details != null)
                {
                    // A null eventName becomes 0 through GetValueOrDefault. That is the All
                    // member, so in that case only details with EventId 0 or null match.
                    int eventId = (int)eventName.GetValueOrDefault();
                    var matching = details.Where(x => x.ObjectType == (int)objectType
                        && (x.EventId == eventId || x.EventId == 0 || x.EventId == null));
                    // An empty match returns null rather than an empty list, so callers receive
                    // null in every no-result case.
                    if (matching != null && matching.Count() > 0)
                        return matching.Select(x => x.Email).ToList();
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Read from the client application configuration, not from this order.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            get { return ShConfigurationManager.Instance.ClientApp.EmailNotificationsEnabled; }
        }

        /// <summary>
        /// Null when the Target has no document list. Otherwise the result is a deferred LINQ
        /// projection, so the cast to SlDocument runs again each time it is enumerated.
        /// </summary>
        public IEnumerable<SlDocument> AttachedDocuments
        {
            get
            {
                var documents = Target.AttachedDocuments;
                return documents == null ? null : documents.Select(x => (SlDocument)x);
            }
        }

        #endregion

        #region Constructors

        public SlPurchaseRequestOrder()
        {
        }

        public SlPurchaseRequestOrder(int id)
        : base(id)
        {
        }

        /// <summary>
        /// Gets a specific purchase order by guid.
        /// </summary>
        public SlPurchaseRequestOrder(Guid guid)
        {
            // No base constructor is named, so the base default constructor runs first, and this
            // line then sets targetEntity to an entity looked up by guid.
            targetEntity = new PurchaseRequestOrder(guid);
        }

        /// <summary>
        /// Gets a specific purchase order by guid and company guid.
        /// </summary>
        /// <param name="guid">The purchase order guid.</param>
        /// <param name="companyGuid">The company guid.</param>
        public SlPurchaseRequestOrder(Guid guid, Guid companyGuid)
        {
            // Follows the same pattern as the guid constructor, with the company guid also passed
            // to the entity lookup.
            targetEntity = new PurchaseRequestOrder(guid, companyGuid);
        }

        /// <summary>
        /// The implicit conversion from PurchaseRequestOrder uses this constructor. Being protected
        /// internal, it is reachable from the same assembly or from derived types.
        /// </summary>
        protected internal SlPurchaseRequestOrder(PurchaseRequestOrder order)
        : base(order)
        { }

        /// <summary>
        /// filter is cast by number to PurchaseRequestOrder.Filter, so ByPurchaseOrderNumber 0,
        /// ByCurrency 1 and ByOrderGuidAndSupplierGuid 2 must match that enum; args are forwarded
        /// as given.
        /// </summary>
        public SlPurchaseRequestOrder(Filter filter, params object[] args)
        {
            targetEntity = new PurchaseRequestOrder((PurchaseRequestOrder.Filter)filter, args);
        }

        #endregion

        #region Methods

        #region Attributes

        /// <summary>
        /// Builds a new list on every call, casting each Target attribute to ShSlAttribute. Each
        /// filtered getter below calls this, so each one rebuilds the full list before filtering
        /// it.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var list = new List<ShSlAttribute>();
            foreach (var item in Target.Attributes)
            {
                var attribute = (ShSlAttribute) item;
                list.Add(attribute);
            }
            return list;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            // The Where is deferred, so the flag is tested when the caller enumerates the result,
            // not here.
            return attributes.Where(m => m.IsSearchable);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsExportable);
        }

        public IEnumerable<ShSlAttribute> GetPrintableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsPrintable);
        }

        /// <summary>
        /// With clear true the existing attributes are removed first, so an empty sequence with
        /// clear true leaves none. Duplicates are not checked here.
        /// </summary>
        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear)
                Target.Attributes.Clear();

            foreach (var attribute in attributes)
            {
                Target.Attributes.Add(attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }
        #endregion

        /// <summary>
        /// changestatus is passed straight to the Target, which decides what it changes.
        /// </summary>
        public bool SetToSent(bool changestatus)
        {
            return Target.SetToSent(changestatus);
        }

        /// <summary>
        /// Sends notifications only when the Target reports an update and the status is POAccepted
        /// or PORejected; other statuses are passed to the Target without any notification. The
        /// recipient is the user who created the email audit trail, loaded by CreatedById. The
        /// comment the Target returns through ref is emailed only when it is not null. The Target's
        /// result is returned either way.
        /// </summary>
        public bool UpdateSupplierAcceptanceStatus(EmailAuditTrail emailAuditTrail, PurchaseRequestOrder.SupplierAcceptStatus status,string message, string supplierName)
        {
            // The Target fills this through ref; if it produces no comment, no comment email is
            // sent.
            VelneNix.Enterprise.BusinessLayer.Objects.Comment comment = null;
            bool isUpdated = Target.UpdateSupplierAcceptanceStatus(emailAuditTrail, status, message, supplierName, ref comment);
            SlNotification slnotification = new SlNotification();
            if (status == PurchaseRequestOrder.SupplierAcceptStatus.POAccepted || status == PurchaseRequestOrder.SupplierAcceptStatus.PORejected)
            {
                if(isUpdated)
                {
                    // At this point status is one of the two, so it maps to the matching accepted
                    // or rejected notification type.
                    Notification.NotificationTypes SupplierAcceptedOrRejectedEvent = status == PurchaseRequestOrder.SupplierAcceptStatus.POAccepted ? Notification.NotificationTypes.SupplierAcceptedPOSentByMe : Notification.NotificationTypes.SupplierRejectedPOSentByMe;
                    // The user is loaded so that its Email is available. The recipient list starts
                    // with that single address.
                    SlUser requestedBy = new SlUser(emailAuditTrail.CreatedById);
                    requestedBy.Load();
                    List<string> emailrecipients = new List<string> { requestedBy.Email };
                    
                    slnotification.HanldeStandardExNotifications(emailrecipients, (int)SupplierAcceptedOrRejectedEvent, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                    Notification.CreateForListOfUsers(emailrecipients,
                        SupplierAcceptedOrRejectedEvent,
                        Id,
                        EntityType.PurchaseOrder, message,
                        OrderNumber ?? RequisitionNumber);
                    // The list is replaced by UsersToEmail's result for this event, and only that
                    // result receives the comment email; the two calls above used the list as
                    // first built.
                    emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, SupplierAcceptedOrRejectedEvent);
                    if (comment != null)
                    {
                        EmailProxy.SendCommentEmail(comment, comment.Link, comment.Value, emailrecipients, new List<string>(), supplierName);
                    }
                }
                
            }
            return isUpdated;
        }

        /// <summary>
        /// Follows the same flow as UpdateSupplierAcceptanceStatus without the status check: any
        /// update the Target reports notifies the audit trail's creator with the
        /// SupplierAddedCommentToThePOSentByMe type.
        /// </summary>
        public bool SupplierSendComment(EmailAuditTrail emailAuditTrail, string message, string supplierName)
        {
            VelneNix.Enterprise.BusinessLayer.Objects.Comment comment = null;
            bool isUpdated = Target.SupplierSendComment(emailAuditTrail, message, supplierName, ref comment);
            SlNotification slnotification = new SlNotification();
            if(isUpdated)
            {
                SlUser requestedBy = new SlUser(emailAuditTrail.CreatedById);
                requestedBy.Load();
                List<string> emailrecipients = new List<string> { requestedBy.Email };
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.SupplierAddedCommentToThePOSentByMe, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                Notification.CreateForListOfUsers(emailrecipients,
                    Notification.NotificationTypes.SupplierAddedCommentToThePOSentByMe,
                    Id,
                    EntityType.PurchaseOrder, message,
                    OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.SupplierAddedCommentToThePOSentByMe);

                if (comment != null)
                {
                    EmailProxy.SendCommentEmail(comment, comment.Link, comment.Value, emailrecipients, new List<string>(), supplierName);
                }
            }
            return isUpdated;
        }

        /// <summary>
        /// Follows the same flow with the SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe type.
        /// confirmedDeliveryDate goes to the Target, which applies it.
        /// </summary>
        public bool SupplierUpdateDeliveryDate(EmailAuditTrail emailAuditTrail, DateTime confirmedDeliveryDate, string message, string supplierName)
        {
            VelneNix.Enterprise.BusinessLayer.Objects.Comment comment = null;
            bool isUpdated = Target.SupplierUpdateDeliveryDate(emailAuditTrail, confirmedDeliveryDate, message, supplierName, ref comment);
            SlNotification slnotification = new SlNotification();
            if (isUpdated)
            {
                SlUser requestedBy = new SlUser(emailAuditTrail.CreatedById);
                requestedBy.Load();
                List<string> emailrecipients = new List<string> { requestedBy.Email };
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                Notification.CreateForListOfUsers(emailrecipients,
                    Notification.NotificationTypes.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe,
                    Id,
                    EntityType.PurchaseOrder, message,
                    OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe);

                if (comment != null)
                {
                    EmailProxy.SendCommentEmail(comment, comment.Link, comment.Value, emailrecipients, new List<string>(), supplierName);
                }
            }
            return isUpdated;
        }

        public bool SupplierHasDownloadedOrderPDF(Guid emailGuid)
        {
            return Target.SupplierHasDownloadedOrderPDF(emailGuid);
        }

        /// <summary>
        /// guid defaults to Guid.Empty and is passed to the Target unchanged.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid = default)
        {
            return Target.Save(out validationMessages, guid);
        }

        /// <summary>
        /// Calls the same Target.Save with the same arguments as Save.
        /// </summary>
        public bool SaveForUser(out List<string> validationMessages, Guid guid = default)
        {
            return Target.Save(out validationMessages, guid);
        }

        /// <summary>
        /// Casts the Target's result by number into this class's ApproveValidationResult, then
        /// HandleApprovalResult sends notifications and may rewrite Authorize to Success.
        /// validationMessages can gain entries after the Target returns, from the automatic
        /// supplier email.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages, Guid uniqueIdentifier)
        {
            ApproveValidationResult approveValidationResult = (ApproveValidationResult)Target.Approve(out validationMessages);
            HandleApprovalResult(ref approveValidationResult, validationMessages, uniqueIdentifier);
            return approveValidationResult;
        }

        /// <summary>
        /// Only casts the Target's result. Unlike Approve, it sends no notifications and leaves
        /// Authorize as it is.
        /// </summary>
        public ApproveValidationResult CompleteChanges(out List<string> validationMessages, Guid uniqueIdentifier)
        {
            return (ApproveValidationResult)Target.CompleteChanges(out validationMessages);
        }

        /// <summary>
        /// Turns the business-layer approval result into notifications. Success means one approval step
        /// completed. Authorize means the order is fully approved (authorised). Authorize is
        /// rewritten to Success through the ref parameter, so callers of Approve never see
        /// Authorize. Any other result sends nothing.
        /// </summary>
        private void HandleApprovalResult(ref ApproveValidationResult result, List<string> validationMessages, Guid uniqueIdentifier)
        {
            SlNotification slnotification = new SlNotification();
            if (result == ApproveValidationResult.Success)
            {
                // The requester is notified only when someone else approved and the requester is a
                // valid user. Otherwise the list is null and is passed on as null.
                var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPoApproved, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.POMyPoApproved, Id, EntityType.PurchaseOrder, null, OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPoApproved);

                // BCC recipients come from the current user's BCC rights for requisition instances
                // and the approval event, whatever the requester check above decided.
                var approverEmailrecipients = GetUserBccEmailList(SlPermission.PermissionObjectType.PurchaseRequisitionInstance,SlPurchaseRequestOrder.EmailNotificationEvent.PurchaseOrderApproval);
                Notification.CreateForListOfUsers(approverEmailrecipients, Notification.NotificationTypes.POMyPoApproved, Id, EntityType.PurchaseOrder, null, OrderNumber ?? RequisitionNumber);
                approverEmailrecipients = NotificationChannel.UsersToEmail(approverEmailrecipients, Notification.NotificationTypes.POMyPoApproved);

                // The requester list and the BCC list go out in a single email call.
                EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderApproval, Target.Id, emailrecipients, approverEmailrecipients);
            }
            else if (result == ApproveValidationResult.Authorize)
            {
                // Rewritten before anything else in this branch; nothing later reads result.
                result = ApproveValidationResult.Success;

                var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPoFinalyApproved, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.POMyPoFinalyApproved, Id, EntityType.PurchaseOrder, null, OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPoFinalyApproved);

                // The BCC lookup uses the authorisation event here instead of the approval event.
                var approverEmailrecipients = GetUserBccEmailList(SlPermission.PermissionObjectType.PurchaseRequisitionInstance, SlPurchaseRequestOrder.EmailNotificationEvent.PurchaseOrderAuthorisation);
                Notification.CreateForListOfUsers(approverEmailrecipients, Notification.NotificationTypes.POMyPoFinalyApproved, Id, EntityType.PurchaseOrder, null, OrderNumber ?? RequisitionNumber);
                approverEmailrecipients = NotificationChannel.UsersToEmail(approverEmailrecipients, Notification.NotificationTypes.POMyPoFinalyApproved);

                EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderAuthorisation, Target.Id, emailrecipients, approverEmailrecipients);

                // The supplier is emailed automatically only when all three conditions hold: no
                // edit parent, a non-blank SupplierEmail, and the
                // AutomaticallyEmailPOWhenAuthorized setting on. Errors are appended to the
                // messages the Target produced, and the approval still reports Success.
                if (Target.EditParentId == null && !string.IsNullOrWhiteSpace(this.SupplierEmail) && PcApplicationSettings.Instance.ApplicationSettings.AutomaticallyEmailPOWhenAuthorized)
                {
                    this.Email(new List<string>() { this.SupplierEmail }, uniqueIdentifier, out List<string> errors, isAutomaticEmail: true);
                    validationMessages.AddRange(errors);
                }
            }
        }

        /// <summary>
        /// The tag type is cast by number to ControlTag.TagType, so the two enums must keep
        /// matching values.
        /// </summary>
        public bool HasItemsWithControlTag(SlItemControlTag.TagType itemControlTag)
        {
            return Target.HasItemsWithControlTag((ControlTag.TagType)itemControlTag);
        }

        /// <summary>
        /// Attachments are gathered before the result is checked, so they are computed even when
        /// forwarding fails. purchaseRequisition is judged from Status after the Target's Forward
        /// call. On Success every approver gets a request notification and email, and the requester
        /// may get Forwarded notices. RequiredListedApproversError alerts the requester. Error
        /// sends nothing, and the result is returned as given.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment, SlApprovalRule.ApprovalRuleType approvalType)
        {
            ForwardValidationResult result = (ForwardValidationResult)Target.Forward(out validationMessages, comment);

            bool purchaseRequisition = (Status == SlPurchaseRequestOrder.PurchaseOrderStatus.PurchaseRequisition || Status == SlPurchaseRequestOrder.PurchaseOrderStatus.Forwarded);
            List<FileMetadata> attachedDocs = GetAttachedDocuments(PcApplicationSettings.Instance.ApplicationSettings.IsAttachmentForApprovalEnabled, purchaseRequisition);
            SlNotification slnotification = new SlNotification();
            if (result == ForwardValidationResult.Success)
            {
                // Each business-layer approval is cast to SlPurchaseOrderApproval to read its
                // email, proxy name, approval type and user id.
                foreach (PurchaseOrderApproval target in Target.ForwardForApprovals)
                {
                    SlPurchaseOrderApproval approval = (SlPurchaseOrderApproval)target;
                    List<string> emails = new List<string> { approval.UserEmail };
                    
                    slnotification.HanldeStandardExNotifications(emails, (int)Notification.NotificationTypes.POApprovalRequestSentToMe, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                    Notification.CreateForListOfUsers(emails, Notification.NotificationTypes.POApprovalRequestSentToMe, Id, EntityType.PurchaseOrder, comment, OrderNumber ?? RequisitionNumber);
                    emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.POApprovalRequestSentToMe);
                    
                    // approval.ApprovalType is cast by number to ApprovalRule.ApprovalRuleType.
                    // forwardedTo carries the approver's own address.
                    EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderRequest, Target.Id, emails, null, attachedDocs, approval.AsProxyOfFullName, comment, approvalType: (ApprovalRule.ApprovalRuleType)approval.ApprovalType, forwardedTo: approval.UserEmail);

                    // Skipped when the requester is the one forwarding or is among the approvers.
                    // The check runs inside the loop, so with three approvers the requester gets
                    // three Forwarded notices, each carrying that approver's UserId.
                    if (Target.RequestedEmail != SlUser.CurrentUser.Email && Target.ForwardForApprovals.Where(x => x.UserEmail == Target.RequestedEmail).FirstOrDefault() == null)
                    {
                        var createrRecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                        slnotification.HanldeStandardExNotifications(createrRecipients, (int)Notification.NotificationTypes.POMyPOForwarded, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment, approval.UserId);
                        Notification.CreateForListOfUsers(createrRecipients, Notification.NotificationTypes.POMyPOForwarded, Id, EntityType.PurchaseOrder, comment, OrderNumber ?? RequisitionNumber, userid: approval.UserId);
                    }
                }
                // After the loop, a single notify email goes to the requester under the same
                // conditions, rather than one per approver.
                if (Target.RequestedEmail != SlUser.CurrentUser.Email && Target.ForwardForApprovals.Where(x => x.UserEmail == Target.RequestedEmail).FirstOrDefault() == null)
                {
                    List<string> emails = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                    emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.POMyPOForwarded);
                    EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderRequestNotify, Target.Id, emails);
                }
            }

            if (result == ForwardValidationResult.RequiredListedApproversError)
            {
                // Compared ignoring case, so the block is skipped when the addresses differ only
                // in case. Inside it, the list still depends on IsValidUser for the requester.
                if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
                {
                    List<string> emails = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                    slnotification.HanldeStandardExNotifications(emails, (int)Notification.NotificationTypes.POMyPOAutomaticApprovalError, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                    Notification.CreateForListOfUsers(emails, Notification.NotificationTypes.POMyPOAutomaticApprovalError, Id, EntityType.PurchaseOrder, comment, OrderNumber ?? RequisitionNumber);
                    emails = NotificationChannel.UsersToEmail(emails, Notification.NotificationTypes.POMyPOAutomaticApprovalError);
                    EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.AutomaticApprovalError, Target.Id, emails);
                }
            }

            return result;
        }

        /// <summary>
        /// Notifies one chosen user about the order's department budget, then records the request
        /// through Target.SendRequest, but only if the email went out. With isDepartmentBudgetIsOff
        /// the DepartmentBudgetClosed notice carries the raw comment; otherwise an increase-request
        /// text is built in the recipient's language. A failed email returns false with
        /// Email_Error_Message and Target.SendRequest is not called.
        /// </summary>
        public bool SendRequest(out List<string> validationMessages, string comment, int sendToId, int orderId, decimal orderBreachedTotal = 0, decimal orderBreachedMonthly = 0, bool isDepartmentBudgetIsOff = false)
        {
            validationMessages = new List<string>();
            SlNotification slnotification = new SlNotification();
            SlUser sendTo = new SlUser(sendToId);
            sendTo.Load();
            List<string> emailrecipients = new List<string> { sendTo.Email };
            // Loads this order before the text below reads OrderTotal, the order numbers and the
            // department fields.
            Load();
            if (isDepartmentBudgetIsOff)
            {
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.DepartmentBudgetClosed, Target.DepartmentId, EntityType.Department, Target.DepartmentName, comment);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.DepartmentBudgetClosed, Target.DepartmentId, EntityType.Department, comment, Target.DepartmentName);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.DepartmentBudgetClosed);

            }
            else
            {
                CultureInfo Culture = null;
                // A null or 0 Language leaves Culture null, so the lookups below get no explicit
                // culture. Any other value is used as a culture identifier.
                if (sendTo.Language != null && sendTo.Language != 0)
                {
                    Culture = CultureInfo.GetCultureInfo((int)sendTo.Language);
                }
                // Both breach amounts are formatted in advance, each with the order currency
                // symbol in front, although the message uses only one of them.
                string totalBreached = $"{Target.OrderCurrencySymbol}{orderBreachedTotal.ConvertToFormatedNumberAtViewPage()}";
                string monthlyBreached = $"{Target.OrderCurrencySymbol}{orderBreachedMonthly.ConvertToFormatedNumberAtViewPage()}";
                string fMessage = Local.GetString("PurchaseOrder", "DepartmentBudgetIncreaseRequestSentToMe_Description_Text", Culture);
                string totalText = Local.GetString("PurchaseOrder", "Total_Text", Culture);
                string monthlyText = Local.GetString("PurchaseOrder", "Monthly_Text", Culture);
                var FinalTotal = $"{Target.OrderCurrencySymbol}{Target.OrderTotal.ConvertToFormatedNumberAtViewPage()}";
                // Placeholders receive, in order: the order or requisition number, the formatted
                // order total, and then either Total_Text with the total breach (when
                // orderBreachedTotal is above 0) or Monthly_Text with the monthly breach. Example:
                // a total breach of 0 and a monthly breach of 300 select Monthly_Text and the
                // monthly figure.
                fMessage = string.Format(fMessage, Target.OrderNumber ?? Target.RequisitionNumber, FinalTotal, orderBreachedTotal > 0 ? totalText : monthlyText, orderBreachedTotal > 0 ? totalBreached : monthlyBreached);
                if (!string.IsNullOrWhiteSpace(comment))
                {
                    // A non-blank comment is appended after one space.
                    fMessage += $" {comment}";
                }
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.DepartmentBudgetIncreaseRequestSentToMe, Target.DepartmentId, EntityType.Department, Target.DepartmentName, fMessage);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.DepartmentBudgetIncreaseRequestSentToMe, Target.DepartmentId, EntityType.Department, fMessage, Target.DepartmentName);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.DepartmentBudgetIncreaseRequestSentToMe);
            }
            // The email gets the raw comment and breach values; the localized fMessage is used
            // only for the in-app notifications above.
            bool sent = EmailProxy.SendIncreaseDepartmentBudgetEmail(orderId, comment, emailrecipients, null, null, orderBreachedTotal,  orderBreachedMonthly, isDepartmentBudgetIsOff);

            if (sent)
                return Target.SendRequest(out validationMessages, comment, sendTo);
            else
            {
                validationMessages.Add(Local.GetString("PurchaseOrder", "Email_Error_Message"));
                return false;
            }
        }

        /// <summary>
        /// Notifies the requester of an out-of-office approval problem unless the requester is the
        /// current user, compared ignoring case, in which case nothing is sent and true is
        /// returned. emailSent starts true, so only a send that actually fails adds the
        /// EmailIsNotSent message.
        /// </summary>
        public bool SendOutOfTheOfficeNotification(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            bool emailSent = true;
            SlNotification slnotification = new SlNotification();
            if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
            {
                var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPOApprovalOutOfOfficeError, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.POMyPOApprovalOutOfOfficeError, Id, EntityType.PurchaseOrder, null, OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPOApprovalOutOfOfficeError);
                emailSent = EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.ApprovalOutOfTheOfficeError, Target.Id, emailrecipients);
            }

            if (!emailSent)
                validationMessages.Add(Local.GetString("PurchaseOrder", "EmailIsNotSent_Error_Message"));

            return emailSent;
        }

        /// <summary>
        /// Checks requested quantities against freshly reloaded order items and returns one
        /// condition per failing item Id; an empty dictionary means all input passed. Items absent
        /// from input are skipped. The first check that fails wins: decimal.MinValue gives
        /// ItemQuantityInvalid, zero or less gives ItemQuantityNegative, a return against nothing
        /// received gives ReturnedInAnotherProcess, and too much gives QuantityTooLarge. Example:
        /// receiving 5 against 3 remaining gives QuantityTooLarge.
        /// </summary>
        private Dictionary<int, ReceiveGoodsChangeValidationCondition> ValidateGoodsChangeInput(IDictionary<int, decimal> input, bool forReceive, IDictionary<int, decimal> inputWOItems)
        {
            Dictionary<int, ReceiveGoodsChangeValidationCondition> validationsResult = new Dictionary<int, ReceiveGoodsChangeValidationCondition>();

            // The reload means received and remaining quantities are read from storage for a saved
            // order, not from edits held in memory.
            foreach (SlPurchaseRequestOrderItem orderItem in GetOrderItems(true))
            {
                int itemId = orderItem.Id;
                string itemDescription = orderItem.Description;
                decimal quantityReceived = orderItem.QuantityReceived;
                decimal quantityRemaining = orderItem.QuantityRemaining;

                if (!input.ContainsKey(itemId))
                    continue;

                decimal? itemQuantity = input[itemId];
                if (!itemQuantity.HasValue)
                    continue;

                if (itemQuantity.Value == decimal.MinValue)
                    validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ItemQuantityInvalid);

                else if (itemQuantity.Value <= 0)
                    validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ItemQuantityNegative);

                else if (!(forReceive) && quantityReceived == 0)
                    validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ReturnedInAnotherProcess);

                else if (forReceive && itemQuantity.Value > quantityRemaining ||
                         !(forReceive) && itemQuantity > quantityReceived)
                    validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.QuantityTooLarge);
                else
                {
                    // Works-order children are checked only when the parent passed every check and
                    // ModuleManager.IsWorksOrderVisible is true. A failing child is recorded under
                    // the parent item Id.
                    if (ModuleManager.IsWorksOrderVisible)
                    {
                        foreach (SlWorksOrderItem orderchildItem in orderItem.GetWOItems(false))
                        {
                            // Stops at the next child once the parent Id has an entry, so a second
                            // Add under the same key never happens and each parent stores at most
                            // one condition.
                            if (validationsResult.ContainsKey(itemId))
                                break;
                            decimal? quantityReceivedChild = orderchildItem.QuantityReceived;
                            decimal quantityRemainingChild = orderchildItem.QuantityRemaining;

                            // Child quantities come from inputWOItems, keyed by the child's own
                            // Id; a child with no entry is not checked.
                            if (!inputWOItems.ContainsKey(orderchildItem.Id))
                                continue;

                            decimal? itemChildQuantity = inputWOItems[orderchildItem.Id];
                            if (!itemChildQuantity.HasValue)
                                continue;

                            if (itemChildQuantity.Value == decimal.MinValue)
                                validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ItemQuantityInvalid);

                            else if (itemChildQuantity.Value <= 0)
                                validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ItemQuantityNegative);

                            else if (!(forReceive) && quantityReceived == 0)
                                validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.ReturnedInAnotherProcess);

                            else if (forReceive && itemChildQuantity.Value > quantityRemainingChild ||
                                     !(forReceive) && itemChildQuantity.Value > (quantityReceivedChild ?? 0))
                                validationsResult.Add(itemId, ReceiveGoodsChangeValidationCondition.QuantityTooLarge);

                        }
                    }

                }




            }
            return validationsResult;
        }

        /// <summary>
        /// Validation runs first; if any item fails, the Target is not called and the per-item
        /// conditions are returned. When the Target's ReceiveItems fails, one entry under key 0
        /// sums up its remarks. On success the requester is notified only when someone else did the
        /// receiving, and the returned dictionary is empty.
        /// </summary>
        public Dictionary<int, ReceiveGoodsChangeValidationCondition> ReceiveItems(Dictionary<int, decimal> itemsByQuantity, Dictionary<int, IEnumerable<SlStockItemInstanceInfo>> itemsBySlInstance, Dictionary<int, int> itemsAccount, string comment, Dictionary<int, DateTime?> itemsExpiryDate, DateTime? receiveDate, Dictionary<int, decimal> worksOrderItemsByQuantity)
        {
            Dictionary<int, PurchaseRequestOrder.ReceiveGoodsChangeValidationCondition> remark;
            Dictionary<int, ReceiveGoodsChangeValidationCondition> validationResult = ValidateGoodsChangeInput(itemsByQuantity, true, worksOrderItemsByQuantity);

            SlNotification slnotification = new SlNotification();
            if (validationResult.Count == 0)
            {
                // Keeps the same keys; ToList materialises each value so every Sl instance is cast
                // to StockItemInstanceInfo here.
                var itemInstances = itemsBySlInstance.ToDictionary(x => x.Key,
                        x => x.Value.Select(y => (StockItemInstanceInfo)y).ToList());
                if (!Target.ReceiveItems(itemsByQuantity, itemInstances, itemsAccount, comment, itemsExpiryDate, receiveDate, worksOrderItemsByQuantity, out remark))
                {
                    // HasNoInventoryRights is checked first, then NoNumberingScheme, and anything
                    // else becomes UnhandledException. Remarks containing both rights and
                    // numbering problems report only HasNoInventoryRights.
                    if (remark.ContainsValue(PurchaseRequestOrder.ReceiveGoodsChangeValidationCondition.HasNoInventoryRights))
                        validationResult.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                    else if (remark.ContainsValue(PurchaseRequestOrder.ReceiveGoodsChangeValidationCondition.NoNumberingScheme))
                        validationResult.Add(0, ReceiveGoodsChangeValidationCondition.NoNumberingScheme);
                    else
                        validationResult.Add(0, ReceiveGoodsChangeValidationCondition.UnhandledException);
                }
                else
                {
                    // Returns the same empty result, skipping notifications when the current
                    // user's email is the requester's.
                    if (Target.RequestedEmail == SlUser.CurrentUser.Email)
                        return validationResult;

                    // A second guard by user Id also skips notifications when the Ids match, even
                    // if the emails differ.
                    if (SlUser.CurrentUser.Id != RequestedById)
                    {
                        var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                        slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.GoodsReceived, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                        Notification.CreateForListOfUsers(emailrecipients,
                            Notification.NotificationTypes.GoodsReceived,
                            Id,
                            EntityType.PurchaseOrder, comment,
                            OrderNumber ?? RequisitionNumber);
                        emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.GoodsReceived);
                        EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReceived, Target.Id, emailrecipients, null, null, comment);
                    }
                }
            }
            return validationResult;
        }

        /// <summary>
        /// No per-item validation runs: the Target receives everything, and only success triggers
        /// the GoodsReceived notice, under the same two current-user guards as ReceiveItems.
        /// </summary>
        public bool ReceiveAllItems(Dictionary<int, int> itemsAccount, string comment, Dictionary<int, DateTime?> itemsExpiryDate, DateTime? receiveDate)
        {
            bool isSuccess = Target.ReceiveAllItems(itemsAccount, comment, itemsExpiryDate, receiveDate);
            SlNotification slnotification = new SlNotification();
            if (isSuccess)
            {
                if (Target.RequestedEmail == SlUser.CurrentUser.Email)
                    return isSuccess;

                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                    slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.GoodsReceived, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                    Notification.CreateForListOfUsers(emailrecipients,
                        Notification.NotificationTypes.GoodsReceived,
                        Id,
                        EntityType.PurchaseOrder, comment,
                        OrderNumber ?? RequisitionNumber);
                    emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.GoodsReceived);
                    EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReceived, Target.Id, emailrecipients, null, null, comment);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Mirrors ReceiveItems with the return checks (forReceive false), and also converts the
        /// distribution info to QvStockItemDistribution. Failure remarks map only to
        /// HasNoInventoryRights or UnhandledException. The caller's OrderItems collection is passed
        /// straight to the Target.
        /// </summary>
        public Dictionary<int, ReceiveGoodsChangeValidationCondition> ReturnItems(
            Dictionary<int, decimal> itemsByQuantity,
            Dictionary<int, IEnumerable<SlQvStockItemInstanceInfo>> itemsBySlInstance,
            Dictionary<int, IEnumerable<SlQvStockItemDistribution>> itemsBySlDistribution,
            Dictionary<int, int> itemsAccount,
            string comment,
            Dictionary<int, DateTime?> itemsExpiryDate,
            PurchaseRequestOrderItemCollection OrderItems,
            DateTime? returnDate,
            Dictionary<int, decimal> worksOrderItemsByQuantity)
        {
            Dictionary<int, PurchaseRequestOrder.ReceiveGoodsChangeValidationCondition> remark;
            Dictionary<int, ReceiveGoodsChangeValidationCondition> validationResult = ValidateGoodsChangeInput(itemsByQuantity, false, worksOrderItemsByQuantity);

            SlNotification slnotification = new SlNotification();
            if (validationResult.Count == 0)
            {
                var itemInstances = itemsBySlInstance.ToDictionary(x => x.Key,
                                                                   x => x.Value.Select(y => (QvStockItemInstanceInfo)y).ToList());
                // Converted the same way as the instances above, keeping the same keys, with each
                // list materialised.
                var itemDistributions = itemsBySlDistribution.ToDictionary(x => x.Key,
                                                                           x => x.Value.Select(y => (QvStockItemDistribution)y).ToList());
                if (!Target.ReturnItems(itemsByQuantity, itemInstances, itemDistributions, itemsAccount, comment, itemsExpiryDate, OrderItems, returnDate, worksOrderItemsByQuantity, out remark))
                {
                    if (remark.ContainsValue(PurchaseRequestOrder.ReceiveGoodsChangeValidationCondition.HasNoInventoryRights))
                        validationResult.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                    else
                        validationResult.Add(0, ReceiveGoodsChangeValidationCondition.UnhandledException);
                }
                else
                {
                    if (Target.RequestedEmail == SlUser.CurrentUser.Email)
                        return validationResult;

                    if (SlUser.CurrentUser.Id != RequestedById)
                    {
                        var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                        slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.GoodsReturned, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                        Notification.CreateForListOfUsers(emailrecipients,
                            Notification.NotificationTypes.GoodsReturned,
                            Id,
                            EntityType.PurchaseOrder, comment,
                            OrderNumber ?? RequisitionNumber);
                        emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.GoodsReturned);
                        EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReturned, Target.Id, emailrecipients, null, null, comment);
                    }
                }
            }
            return validationResult;
        }

        /// <summary>
        /// Like ReceiveAllItems, with no per-item validation and the GoodsReturned notification and
        /// email types.
        /// </summary>
        public bool ReturnAllItems(Dictionary<int, int> itemsAccount, string comment, Dictionary<int, DateTime?> itemsExpiryDate, DateTime? returnDate)
        {
            bool isSuccess = Target.ReturnAllItems(itemsAccount, comment, itemsExpiryDate, returnDate);
            SlNotification slnotification = new SlNotification();
            if (isSuccess)
            {
                if (Target.RequestedEmail == SlUser.CurrentUser.Email)
                    return isSuccess;

                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    var emailrecipients = (Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                    slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.GoodsReturned, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comment);
                    Notification.CreateForListOfUsers(emailrecipients,
                        Notification.NotificationTypes.GoodsReturned,
                        Id,
                        EntityType.PurchaseOrder, comment,
                        OrderNumber ?? RequisitionNumber);
                    emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.GoodsReturned);
                    EmailProxy.SendGoodsReceivedEmail(GoodsReceivedEmail.EmailType.GoodsReturned, Target.Id, emailrecipients, null, null, comment);
                }
            }

            return isSuccess;
        }

        public bool Close(string comments)
        {
            return Target.Close(comments);
        }

        /// <summary>
        /// RejectedByEmail is read after the Target's Reject call. The requester is notified when
        /// that address differs, compared case-sensitively, and the requester is a valid user. Only
        /// Success sends anything; other results are returned unchanged.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            ApproveValidationResult approveValidationResult = (ApproveValidationResult)Target.Reject(out validationMessages, comments);
            SlNotification slnotification = new SlNotification();
            string emailReceipent = Target.RequestedEmail;
            if (SplitRecipients(Target.RequestedEmail, Target.RejectedByEmail))
                emailReceipent = string.Empty;

            if (approveValidationResult == ApproveValidationResult.Success)
            {
                // The requester's address is the only recipient; a null list is passed on when the
                // conditions fail.
                var emailrecipients = (Target.RequestedEmail != Target.RejectedByEmail && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPORejected, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comments);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.POMyPORejected, Id, EntityType.PurchaseOrder, comments, OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPORejected);
                EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderRejection, Target.Id, emailrecipients, comments: comments);
            }
            return approveValidationResult;
        }

        /// <summary>
        /// Uses the same recipient rule as Reject, comparing with RejectedByEmail, but with the
        /// SentBackToMe notification and email types.
        /// </summary>
        public ApproveValidationResult SendOrderBackToRequester(out List<string> validationMessages, string comments)
        {
            ApproveValidationResult approveValidationResult = (ApproveValidationResult)Target.SendOrderBackToRequester(out validationMessages, comments);
            SlNotification slnotification = new SlNotification();
            string emailReceipent = Target.RequestedEmail;
            if (SplitRecipients(Target.RequestedEmail, Target.RejectedByEmail))
                emailReceipent = string.Empty;

            if (approveValidationResult == ApproveValidationResult.Success)
            {
                var emailrecipients = (Target.RequestedEmail != Target.RejectedByEmail && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPOSentBackToMe, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, comments);
                Notification.CreateForListOfUsers(emailrecipients, Notification.NotificationTypes.POMyPOSentBackToMe, Id, EntityType.PurchaseOrder, comments, OrderNumber ?? RequisitionNumber);
                emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPOSentBackToMe);
                EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderSentBackToRequester, Target.Id, emailrecipients, comments: comments);
            }
            return approveValidationResult;
        }

        public bool Reopen(string comments)
        {
            return Target.Reopen(comments);
        }

        /// <summary>
        /// Notifies only after Target.Cancel succeeds, and only when the current user is not the
        /// requester by Id. reasonForCancelling is the text of the in-app notification; the email
        /// call passes no comment.
        /// </summary>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            SlNotification slnotification = new SlNotification();
            var user = (User)User.CurrentUser;
            bool cancel = Target.Cancel(reasonForCancelling, out validationMessages);
            if (cancel)
            {
                string emailReceipent = RequestedEmail;
                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    var emailrecipients = (Target.RequestedEmail != Target.RejectedByEmail && IsValidUser(Target.RequestedById)) ? new List<string> { Target.RequestedEmail } : null;
                    slnotification.HanldeStandardExNotifications(emailrecipients, (int)Notification.NotificationTypes.POMyPOCancelled, Id, EntityType.PurchaseOrder, OrderNumber ?? RequisitionNumber, reasonForCancelling);
                    Notification.CreateForListOfUsers(emailrecipients,
                        Notification.NotificationTypes.POMyPOCancelled,
                        Id,
                        EntityType.PurchaseOrder, reasonForCancelling,
                        OrderNumber ?? RequisitionNumber);
                    emailrecipients = NotificationChannel.UsersToEmail(emailrecipients, Notification.NotificationTypes.POMyPOCancelled);

                    EmailProxy.SendPurchaseOrderEmail(PurchaseOrderEmail.EmailType.PurchaseOrderCancellation, Target.Id, emailrecipients);
                }
            }
            return cancel;
        }

        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            return Target.Edit(reasonForEditing, out validationMessages);
        }

        public bool CompleteInvoicing(string reasonForComplete, out List<string> validationMessages)
        {
            return Target.CompleteInvoicing(reasonForComplete, out validationMessages);
        }

        public bool OpenInvoicing(out List<string> validationMessages)
        {
            return Target.OpenInvoicing(out validationMessages);
        }

        /// <summary>
        /// The supplier email goes out first, with the requester's Id, attachments gathered with
        /// purchaseRequisition false, and the IncludeReasonForCancelling flag. Only when that send
        /// succeeds does Target.Email run, and its messages replace the empty list. A failed send
        /// returns false with Email_Error_Message and skips the Target.
        /// </summary>
        public bool Email(List<string> emails, Guid mailUniqueIdentifier, out List<string> validationMessages, string attachmentsHtml = null, bool isAutomaticEmail = false)
        {
            validationMessages = new List<string>();
            bool sendMail = EmailProxy.SendPurchaseOrderToSupplierEmail(Target.Id, mailUniqueIdentifier, emails, null, Target.RequestedById,
                GetAttachedDocuments(PcApplicationSettings.Instance.ApplicationSettings.IsAttachmentForApprovalEnabled, false), IncludeReasonForCancelling, attachmentsHtml);

            if (sendMail)
                sendMail = Target.Email(emails, out validationMessages, isAutomaticEmail);
            else
                validationMessages.Add(Local.GetString("PurchaseOrder", "Email_Error_Message"));
            return sendMail;
        }

        public bool Update(out List<string> validationMessages)
        {
            return Target.Update(out validationMessages);
        }

        public bool Archive(out List<string> validationMessages)
        {
            return Target.Archive(out validationMessages);
        }

        public bool UnArchive(out List<string> validationMessages)
        {
            return Target.UnArchive(out validationMessages);
        }

        /// <summary>
        /// Calls ChangeAttachmentStatus with true and the configured limit in megabytes; only
        /// FileMoveValidationResult.Success counts as true.
        /// </summary>
        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            var maximumValueInMegabytes = PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize;

            var fileMoveValidationResult = Target.ChangeAttachmentStatus(filename, true, maximumValueInMegabytes, out validationMessages);
            return fileMoveValidationResult == FileMoveValidationResult.Success;
        }

        /// <summary>
        /// The same call as AddAttachment with false; every result other than Success returns
        /// false.
        /// </summary>
        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            var maximumValueInMegabytes = PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize;

            var fileMoveValidationResult = Target.ChangeAttachmentStatus(filename, false, maximumValueInMegabytes, out validationMessages);
            return fileMoveValidationResult == FileMoveValidationResult.Success;
        }

        /// <summary>
        /// Only FileUploadValidationResult.Success counts as true; the messages come from the
        /// Target.
        /// </summary>
        public bool UploadDocument(FileMetadata file, out List<string> validationMessages)
        {
            var fileUploadValidationResult = Target.UploadFile(file, out validationMessages);
            return fileUploadValidationResult == FileUploadValidationResult.Success;
        }

        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            var fileUploadValidationResult = Target.DeleteFile(filename, out validationMessages);
            return fileUploadValidationResult == FileDeleteValidationResult.Success;
        }

        /// <summary>
        /// path is whatever the Target sets; the bool reports only whether the result was Success.
        /// </summary>
        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            var fileDownloadValidationResult = Target.DownloadFile(filename, out path, out validationMessages);
            return fileDownloadValidationResult == FileDownloadValidationResult.Success;
        }
        #endregion

        /// <summary>
        /// Ids of 0 or less count as invalid without any lookup; any other Id loads that user from
        /// storage. The notification code calls this for each requester check.
        /// </summary>
        public bool IsValidUser(int userID)
        {
            if (userID > 0)
            {
                SlUser user = new SlUser(userID);
                user.Load();
                return user.IsValidUser;
            }
            else
                return false;

        }

        /// <summary>
        /// Uses the Target's calculated base-currency total, the same value GetApprovers passes
        /// when no current step is set.
        /// </summary>
        public SlApprovalRuleStep GetNextApprovalRuleStep(SlApprovalRuleStep currentStep)
        {
            return (SlApprovalRuleStep)Target.GetNextApprovalRuleStep(currentStep, Target.CalculatedOrderTotalBaseCurrency);
        }

        public bool DeleteAllPOData(out string errorMessage)
        {
            return Target.DeleteAllPOData(out errorMessage);
        }

        /// <summary>
        /// Returns the wrapped entity itself, so work through either reference acts on the same
        /// order. null converts to null.
        /// </summary>
        public static implicit operator PurchaseRequestOrder(SlPurchaseRequestOrder slOrder)
        {
            return slOrder == null ? null : slOrder.Target;
        }

        /// <summary>
        /// Builds a new wrapper on every conversion, so converting the same entity twice gives two
        /// distinct wrapper objects. null converts to null.
        /// </summary>
        public static implicit operator SlPurchaseRequestOrder(PurchaseRequestOrder order)
        {
            return order == null ? null : new SlPurchaseRequestOrder(order);
        }

        /// <summary>
        /// The Can methods below only forward to the Target's checks; CanApproveSpecific casts the
        /// rule type by number to ApprovalRule.ApprovalRuleType.
        /// </summary>
        public bool CanEdit()
        {
            return this.Target.CanEdit();
        }
        public bool CanDuplicate()
        {
            return this.Target.CanDuplicate();
        }
        public bool CanCancel()
        {
            return this.Target.CanCancel();
        }
        public bool CanApprove()
        {
            return this.Target.CanApprove();
        }
        public bool CanArchive()
        {
            return this.Target.CanArchive();
        }
        public bool CanUnArchive()
        {
            return this.Target.CanUnArchive();
        }
        public bool CanApproveSpecific(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            return this.Target.CanApproveSpecific((ApprovalRule.ApprovalRuleType)approvalRuleType);
        }
        public bool CanEnterGoodsReceived()
        {
            return this.Target.CanEnterGoodsReceived();
        }
        public bool CanView()
        {
            return this.Target.CanView();
        }
        public bool CanCloseInvoicing()
        {
            return this.Target.CanCloseInvoicing();
        }
        public bool HasActiveCompany()
        {
            return this.Target.HasActiveCompany();
        }

        #region IAttributeContainer
        /// <summary>
        /// Both members read straight from the Target, so attribute changes here act on the
        /// Target's own collection.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition { get { return this.Target.ContainerDefinition; } }
        public ShAttributeCollection Attributes { get { return this.Target.Attributes; } }
        /// <summary>
        /// Does nothing when Attributes is null; loadValues is passed to the collection's Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false) { if (this.Attributes != null) this.Attributes.Load(loadValues); }
        #endregion

        #region Enums
        /// <summary>
        /// Converted by number to and from the Target's results, so the values must line up with
        /// the business-layer enum. Approve never returns Authorize, because HandleApprovalResult
        /// rewrites it to Success.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved = 0,
            StatusNotCorrect = 1,
            HasNoApprovalRights = 2,
            AccountsBreached = 3,
            Success = 4,
            Authorize = 5,
            Error = 6,
            MontlyLimitExceeded = 7
        }

        /// <summary>
        /// Compared with BCC detail EventIds in GetUserBccEmailList; All is also what a null event
        /// becomes there.
        /// </summary>
        public enum EmailNotificationEvent
        {
            All =0,
            PurchaseOrderAuthorisation = 6,
            PurchaseOrderApproval = 8

        }

        /// <summary>
        /// Cast by number to PurchaseRequestOrder.Filter in the filter constructor.
        /// </summary>
        public enum Filter
        {
            ByPurchaseOrderNumber = 0,
            ByCurrency = 1,
            ByOrderGuidAndSupplierGuid = 2
        }

        /// <summary>
        /// Cast by number from the Target's Forward result. Forward sends notifications only for
        /// Success and RequiredListedApproversError.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success = 0,
            Error = 1,
            RequiredListedApproversError = 2
        }

        public enum PaidBy
        {
            Supplier = 0,
            Us = 1,
            Client = 2,
            Collection = 3,
            NoDelivery = 4
        }

        public enum PurchaseOrderEditStatus
        {
            [Description("PR/PO is the most recently edited. It will appear in searches.")]
            Current = 1,
            [Description("PO has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")]
            Pending = 2,
            [Description("PO has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")]
            Historic = 3,
            [Description("Pending PO has been rejected.")]
            Rejected = 4
        }

        /// <summary>
        /// Forward treats PurchaseRequisition and Forwarded as the requisition stage when it
        /// gathers attachments, and StatusToString handles Sent specially.
        /// </summary>
        public enum PurchaseOrderStatus
        {
            [Description("Purchase Requisition that has not been authorized.")]
            PurchaseRequisition = 1,
            [Description("Purchase Requisition that has been rejected by an authorising user.")]
            RejectedPurchaseRequisition = 2,
            [Description("Forwarded Purchase Requisition.")]
            Forwarded = 3,
            [Description("Authorised PO which has not been sent.")]
            Unsent = 4,
            [Description("Authorised PO, which has been sent to the supplier but for which no goods have yet been received")]
            Sent = 5,
            [Description("Some but not all goods have been received against the order")]
            Partial = 6,
            [Description("All requested goods have been received.")]
            Closed = 7,
            [Description("All requested goods have not been received but the user wants to mark the order as closed nonetheless")]
            ClosedIncomplete = 8,
            [Description("Orders which have been cancelled.")]
            Cancelled = 9,
            [Description("Orders that have been replaced by an edited order.")]
            Historic = 10,
            [Description("Requisitions which have been cancelled.")]
            CancelledRequisition = 11
        }

        /// <summary>
        /// SavedOrInApprovalProcess is the only member with no Description attribute, so code that
        /// reads the attribute must allow for it being absent.
        /// </summary>
        public enum PurchaseOrderStatusGroup
        {
            [Description("8")]
            Open = 1,
            [Description("1")]
            InCreation = 2,
            [Description("7")]
            Approved = 3,
            [Description("6")]
            EditedNotApproved = 4,
            [Description("19")]
            Closed = 5,
            [Description("23")]
            CancelledOrder = 6,
            [Description("24")]
            Rejected = 7,
            [Description("17")]
            PartiallyReceived = 8,
            [Description("9")]
            ApprovedUnreceived = 9,
            [Description("11")]
            Sent = 10,
            [Description("10")]
            Unsent = 11,
            [Description("2")]
            InApprovalProcess = 12,
            [Description("5")]
            PartiallyApprovedForwarded = 13,
            [Description("18")]
            Edited = 14,
            [Description("25")]
            CancelledRequisition = 15,
            [Description("20")]
            ClosedCompleted = 16,
            [Description("21")]
            ClosedIncompleted = 17,
            [Description("3")]
            ForwarderForFirstApproval = 18,
            [Description("4")]
            PartiallyApprovedNotForwarded = 19,
            [Description("22")]
            NotApproved = 20,
            [Description("26")]
            ManuallyCompleted = 21,
            SavedOrInApprovalProcess = 22,
            [Description("12")]
            SentNotSeen= 23,
            [Description("13")]
            SentSeen = 24,
            [Description("14")]
            SentPrinted = 25,
            [Description("15")]
            SentAccepted = 26,
            [Description("16")]
            SentRejected = 27
        }

        /// <summary>
        /// ValidateGoodsChangeInput stores ItemQuantityInvalid, ItemQuantityNegative,
        /// ReturnedInAnotherProcess and QuantityTooLarge under item Ids. ReceiveItems and
        /// ReturnItems add HasNoInventoryRights, NoNumberingScheme or UnhandledException under key
        /// 0.
        /// </summary>
        public enum ReceiveGoodsChangeValidationCondition
        {
            AtLeastOneValueRequired = 0,
            ItemQuantityMissing = 1,
            ItemQuantityInvalid = 2,
            ItemQuantityNegative = 3,
            QuantityTooLarge = 4,
            UnhandledException = 5,
            HasNoInventoryRights = 6,
            ReturnedInAnotherProcess = 7,
            NoNumberingScheme = 8
        }

        /// <summary>
        /// Cast by number to the business-layer enum through SupplierPOStatus. 0 is not a member,
        /// and StatusToString falls back to the plain status text for it.
        /// </summary>
        public enum SupplierAcceptStatus
        {
            [Description("Purchase Order that has printed.")]
            POPrinted = 1,
            [Description("Purchase Order that has't been viewed by supplier.")]
            PONotViewed = 2,
            [Description("Purchase Order that has been viewed by supplier.")]
            POViewed = 3,
            [Description("Purchase Order that has been accepted by supplier.")]
            POAccepted = 4,
            [Description("Purchase Order that has been rejected by supplier.")]
            PORejected =5
        }

        #endregion


    }
}
