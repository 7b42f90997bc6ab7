/*
 * Maps one row of the Purchase_Request_Order table onto a partial entity class that joins the
 * audit, primary-key, attribute-container, approval and Guid-identity contracts of its interfaces.
 * Each private field carries a Column or VirtualColumn attribute naming its source, and many also
 * carry an AuditableField ordinal marking them for the audit trail. Public accessors mostly pass
 * straight through to one field. Several accessors are read-only, so those values reach the object
 * only through field assignment. DeliveryPaidBy is the one accessor that translates: it turns a
 * short stored code into a PaidBy value and back, and the full-name accessors join first and last
 * names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Interfaces;
using NodaTime;
using VelneNix.Shared.BusinessLayer.Audit;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("Purchase_Request_Order")]
    [UrlPath("PurchaseOrder/View")]
    [FilePathAttibute("PurchaseOrders", 5)]
    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
    {
        #region Constants

        /// <summary>
        /// Composite format with two placeholders, a base address and then an identifier; its
        /// middle segment matches the UrlPath attribute on the class.
        /// </summary>
        public const string ORDER_VIEW_URL = "{0}/PurchaseOrder/View/{1}";
        /// <summary>
        /// Takes three placeholders, {0} to {2}, with the fixed segment "2" between the second and
        /// third.
        /// </summary>
        public const string ORDER_QUICKACTION_URL = "{0}/Login/ActionLogin/{1}/2/{2}";
        private const string VAT_STATUS = "VE";
        private const string REQ_PREFIX = "REQ";
        private const string PR_PREFIX = "PR";

        private const string BY_PURCHASE_ORDER_NUMBER_FILTER = "ByPurchaseOrderNumber";
        private const string BY_PURCHASE_ORDER_CURRENCY_FILTER = "ByCurrency";
        private const string BY_ORDER_GUID_AND_SUPPLIER_GUID = "ByOrderGuidAndSupplierGuid";
        private const string BY_GUID = "ByGuid";
        private const string FILTER_PURCHASE_ORDER_NUMBER = "PurchaseOrderNumber";
        private const string FILTER_PURCHASE_ORDER_CURRENCY = "OrderCurrencyId";
        private const string FILTER_ORDER_GUID = "OrderGuid";
        private const string FILTER_GUID = "Guid";
        private const string FILTER_SUPPLIER_GUID = "SupplierGuid";
        /// <summary>
        /// Module names are held as plain string constants, and nothing in this class body reads
        /// them.
        /// </summary>
        private const string STOCKROOM_MODULE_NAME = "StockRoom";
        private const string WORKSORDER_MODULE_NAME = "Requesting";
        private const string ASSET_MANAGER_MODULE_NAME = "AssetManager";
        private const string FLEET_MANAGER_MODULE_NAME = "FleetManager";
        /// <summary>
        /// Joins first and last name with one space, so "Ann" and "Lee" give "Ann Lee".
        /// String.Format renders a null argument as empty, so a missing last name gives "Ann " and
        /// two nulls give a single space.
        /// </summary>
        private const string FULL_NAME_FORMAT = "{0} {1}";
        /// <summary>
        /// A second filter identifier and parameter pair, declared after the module names.
        /// </summary>
        private const string BY_GUID_AND_COMPANY_GUID = "ByGuidAndCompanyGuid";
        private const string FILTER_COMPANY_GUID = "CompanyGuid";
        #endregion

        #region Properties

        #region General

        /// <summary>
        /// Primary key column, audited with ordinal 1. Id exposes it without a setter, so callers
        /// cannot reassign it through the accessor.
        /// </summary>
        [Key, Column("Purchase_Request_Order_ID"), AuditableField(1)]
        private int id;
        /// <summary>
        /// Order number column, audited with ordinal 2. It also carries AuditTrailEmailEntityName,
        /// which no other field in this class has.
        /// </summary>
        [Column("PO_No"), AuditableField(2), AuditTrailEmailEntityName]
        private string orderNumber;
        /// <summary>
        /// Requisition number is stored separately from the order number and has no AuditableField
        /// ordinal, so changes to it are not marked for the audit trail.
        /// </summary>
        [Column("PR_No")]
        private string requisitionNumber;
        [Column("Department_Name"), AuditableField(3)]
        private string departmentName;
        /// <summary>
        /// Department, company and supplier ids are nullable, so an order row can exist without any
        /// of those links. The names and codes beside them are separate columns and are not derived
        /// from the ids.
        /// </summary>
        [Column("Department_ID")]
        private Nullable<int> departmentId;
        [Column("Company_ID")]
        private Nullable<int> companyId;
        [Column("Company_Code"), AuditableField(4)]
        private string companyCode;
        /// <summary>
        /// Supplier contact details are kept as their own columns on the order. Editing these
        /// fields changes only this row.
        /// </summary>
        [Column("Supplier_ID")]
        private Nullable<int> supplierId;
        [Column("Supplier_Code"), AuditableField(5)]
        private string supplierCode;
        [Column("Supplier_Name"), AuditableField(6)]
        private string supplierName;
        [Column("Supplier_Address"), AuditableField(7)]
        private string supplierAddress;
        [Column("Supplier_Phone"), AuditableField(8)]
        private string supplierPhone;
        [Column("Supplier_Email"), AuditableField(9)]
        private string supplierEmail;
        [Column("Supplier_Fax"), AuditableField(10)]
        private string supplierFax;
        [Column("Supplier_FAO")]
        private string supplierFAO;
        /// <summary>
        /// The database column is Delivery_ID, but the public accessor is named DeliveryId while
        /// the field is deliveryLocationId.
        /// </summary>
        [Column("Delivery_ID")]
        private Nullable<int> deliveryLocationId;
        [Column("Delivery_Name"), AuditableField(11)]
        private string deliveryName;
        [Column("Delivery_Address"), AuditableField(12)]
        private string deliveryAddress;
        [Column("Delivery_Phone"), AuditableField(13)]
        private string deliveryPhone;
        /// <summary>
        /// Holds the short code string that the DeliveryPaidBy accessor converts; the field is
        /// never exposed as raw text.
        /// </summary>
        [Column("Delivery_PaidBy"), AuditableField(14)]
        private string deliveryPaidBy;
        /// <summary>
        /// Non-nullable DateTime, so an order without a set delivery date holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        [Column("Delivery_Date"), AuditableField(15)]
        private DateTime deliveryDate;
        [Column("TermId")]
        private int termId;
        [Column("Terms"), AuditableField(16)]
        private string terms;
        [Column("Base_Currency")]
        [Obsolete("This field is obsolete; use baseCurrencyId field to get currency name")]
        private string baseCurrencyName;
        [Column("Base_Currency_Symbol")]
        [Obsolete("This field is obsolete; use baseCurrencyId field to get currency symbol")]
        private string baseCurrencySymbol;
        [Column("Currency")]
        [Obsolete("This field is obsolete")]
        private string currency;
        [Column("Currency_Symbol")]
        [Obsolete("This field is obsolete; use currencyId field to get currency symbol")]
        private string currencySymbol;
        [VirtualColumn("OrderCurrencySymbol"), AuditableField(29)]
        private string orderCurrencySymbol;
        [Column("Vat_Status")]
        private string vatStatus;
        [Column("Currency_Conv_Rate")]
        private decimal currencyConvRate;
        [Column("Comments")]
        private string comments;
        [Column("SupplierComments")]
        private string supplierComments;
        [Column("Order_total"), AuditableField(16)]
        private decimal orderTotal;
        [Column("Status"), AuditableField(17)]
        private PurchaseOrderStatus status;
        /// <summary>
        /// Unlike the authorizer, forwardee, rejecter and canceller ids, the requester id is a
        /// non-nullable int, so every row has a requester value, even if it is 0.
        /// </summary>
        [Column("Requested_By")]
        private int requestedById;
        /// <summary>
        /// Requester names and email are separate columns from requestedById. They are audited with
        /// ordinals 18 to 20 but exposed read-only.
        /// </summary>
        [Column("Requested_First_Name"), AuditableField(18)]
        private string requestedFirstName;
        [Column("Requested_Last_Name"), AuditableField(19)]
        private string requestedLastName;
        [Column("Requested_Email"), AuditableField(20)]
        private string requestedEmail;
        [Column("Requested_Date"), AuditableField(21)]
        private DateTime requestedDate;
        /// <summary>
        /// Each of the authorize, forward, reject, amend and cancel actions keeps its own nullable
        /// user id, names and email columns. Authorize and cancel also keep a date, and reject
        /// keeps one as well.
        /// </summary>
        [Column("Authorized_By")]
        private Nullable<int> authorizedById;
        [Column("Authorized_First_Name"), AuditableField(22)]
        private string authorizedFirstName;
        [Column("Authorized_Last_Name"), AuditableField(23)]
        private string authorizedLastName;
        [Column("Authorized_Email"), AuditableField(24)]
        private string authorizedEmail;
        [Column("Authorized_Date"), AuditableField(25)]
        private Nullable<DateTime> authorizedDate;
        [Column("ForwardTo_Id")]
        private Nullable<int> forwardToId;
        [Column("ForwardTo_First_Name"), AuditableField(26)]
        private string forwardToFirstName;
        [Column("ForwardTo_Last_Name"), AuditableField(27)]
        private string forwardToLastName;
        [Column("ForwardTo_Email"), AuditableField(28)]
        private string forwardToEmail;
        [Column("RejectedBy_ID")]
        private Nullable<int> rejectedById;
        [Column("RejectedBy_Email")]
        private string rejectedByEmail;
        [Column("RejectedBy_First_Name")]
        private string rejectedByFirstName;
        [Column("RejectedBy_Last_Name")]
        private string rejectedByLastName;
        [Column("RejectedDate")]
        private Nullable<DateTime> rejectedDate;
        [Column("AmendmentById")]
        private Nullable<int> amendmentById;
        [Column("AmendmentByEmail")]
        private string amendmentByEmail;
        [Column("AmendmentByFirstName")]
        private string amendmentByFirstName;
        [Column("AmendmentByLastName")]
        private string amendmentByLastName;
        [Column("Cancelled_By")]
        private Nullable<int> cancelledById;
        [Column("Cancelled_First_Name")]
        private string cancelledFirstName;
        [Column("Cancelled_Last_Name")]
        private string cancelledLastName;
        [Column("Cancelled_Email")]
        private string cancelledEmail;
        [Column("Cancelled_Date")]
        private Nullable<DateTime> cancelledDate;
        [Column("sageimported")]
        private int sageImported;
        [Column("Currency_Code")]
        [Obsolete("This field is obsolete; use currencyId field to get currency code")]
        private Nullable<int> currencyCode;
        /// <summary>
        /// Edit-tracking columns. editParentId and editPendingChangeId are nullable ids for other
        /// order rows, while editRevisionNumber and editStatus are always present.
        /// </summary>
        [Column("EditComment")]
        private string editComment;
        [Column("EditParentID")]
        private Nullable<int> editParentId;
        [Column("EditByUserID")]
        private Nullable<int> editByUserId;
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("EditStatus")]
        private PurchaseOrderEditStatus editStatus;
        [Column("EditPendingChangeID")]
        private Nullable<int> editPendingChangeId;
        /// <summary>
        /// Only the duplicate's id is audited, with ordinal 30; duplicateOfNumber beside it is not.
        /// </summary>
        [Column("DuplicateOfId"), AuditableField(30)]
        private Nullable<int> duplicateOfId;
        [Column("DuplicateOfNumber")]
        private string duplicateOfNumber;
        /// <summary>
        /// Currency ids are non-nullable ints that replace the obsolete name, symbol and code
        /// columns above.
        /// </summary>
        [Column("BaseCurrencyId")]
        private int baseCurrencyId;
        [Column("OrderCurrencyId")]
        private int orderCurrencyId;
        /// <summary>
        /// Nullable id for the current approval rule step; the loaded step record is held
        /// separately in currentApprovalRuleStep.
        /// </summary>
        [Column("CurrentApprovalRuleStepId")]
        private Nullable<int> currentApprovalRuleStepId;
        [Column("BudgetingDate")]
        private Nullable<DateTime> budgetingDate;
        /// <summary>
        /// Manual completion of invoicing is stored as a flag, a nullable user id and a comment,
        /// each in its own column.
        /// </summary>
        [Column("IsInvoicingManuallyCompleted")]
        private bool isInvoicingManuallyCompleted;
        [Column("InvoicingManuallyCompletedBy")]
        private Nullable<int> invoicingManuallyCompletedBy;
        [Column("InvoicingManuallyCompletedComment")]
        private string invoicingManuallyCompletedComment;

        /// <summary>
        /// Order total in base currency is nullable and virtual, unlike the non-nullable orderTotal
        /// column.
        /// </summary>
        [VirtualColumn("Order_total_base_currency")]
        private Nullable<decimal> totalInBaseCurrency;
        /// <summary>
        /// Combined name and code strings are all virtual columns, so they are not the same columns
        /// as companyCode, supplierCode or departmentName.
        /// </summary>
        [VirtualColumn("CompanyNameCode")]
        private string companyNameCode;
        [VirtualColumn("Department_Code")]
        private string departmentCode;
        [VirtualColumn("DepartmentNameCode")]
        private string departmentNameCode;
        [VirtualColumn("MasterDepartmentNameCode")]
        private string masterDepartmentNameCode;
        [VirtualColumn("SupplierNameCode")]
        private string supplierNameCode;
        [VirtualColumn("SupplierCodeCompanyCode")]
        private string supplierCodeCompanyCode;
        [VirtualColumn("FromPunchOut")]
        private bool fromPunchOut;
        [VirtualColumn("PunchOutExternalReference")]
        private string punchOutExternalReference;

        #endregion

        #region Tax

        /// <summary>
        /// Order tax is nullable, so "no tax recorded" is kept apart from a tax of zero.
        /// </summary>
        [Column("OrderTax")]
        private Nullable<decimal> tax;

        #endregion

        #region Order status

        /// <summary>
        /// A nullable Boolean gives three states: seen, not seen, and not recorded.
        /// </summary>
        [Column("Seen")]
        private Nullable<Boolean> seen;
        [Column("SupplierAcceptStatus")]
        private SupplierAcceptStatus supplierPOStatus;
        [Column("ConfirmedDeliveryDate")]
        private Nullable<DateTime> confirmedDeliveryDate;

        #endregion

        #region GUID

        /// <summary>
        /// Backs the Guid identity of the entity and is separate from the integer id key.
        /// </summary>
        [Column("Guid")]
        private Guid guid;

        #endregion

        #region Other

        [VirtualColumn("SupplierInvoiceTemplateIdentifier")]
        private string supplierInvoiceTemplateIdentifier;
        #endregion

        #region Records

        /// <summary>
        /// Related records have no mapping attribute; each sits beside the id field it corresponds
        /// to, such as departmentId or supplierId.
        /// </summary>
        private Department department;
        private Company company;
        private Supplier supplier;
        private DeliveryLocation deliveryLocation;
        private ChargeTo chargeTo;
        private Currency baseCurrency;
        private Currency orderCurrency;
        private Term term;
        private User requestedBy;
        private User authorizedBy;
        private User forwardTo;
        private User rejectedBy;
        private User cancelledBy;
        private UserBccEmailHeader bccRigts;

        #endregion

        #region ObjectCollections

        /// <summary>
        /// Child collections for invoice items, audit trails, approvals, accounts, order items and
        /// revisions; none is mapped to a column.
        /// </summary>
        private InvoiceItemCollection invoiceItems;
        private OrderAuditTrailCollection auditTrails;
        private PurchaseOrderApprovalCollection approvals;
        private PurchaseRequestOrderAccountCollection accounts;
        private PurchaseRequestOrderItemCollection orderItems;
        private PurchaseRequestOrderCollection revisions;

        #endregion

        #region Self-relationships

        /// <summary>
        /// Self-references to other orders, matching the editPendingChangeId and editParentId
        /// columns.
        /// </summary>
        private PurchaseRequestOrder pendingChange;
        private PurchaseRequestOrder parentOrder;

        #endregion

        #region Approval

        /// <summary>
        /// Approval working state: the loaded step, approvals chosen for forwarding, and two flags.
        /// None of these is mapped to a column.
        /// </summary>
        private ApprovalRuleStep currentApprovalRuleStep;
        private PurchaseOrderApprovalCollection forwardForApprovals;
        private bool isLastApprovalInStep;
        private bool isAutomaticForward;

        #endregion

        #region Authentication

        /// <summary>
        /// A flag and a Guid that carry context for writing order audit trail entries; they are not
        /// mapped to a column.
        /// </summary>
        private bool useSupplierOrderAuditTrailMessage;
        private Guid emailGuidForOrderAuditTrail;

        #endregion

        #region Misc

        /// <summary>
        /// Query filter and argument array held on the instance, with no column mapping.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #endregion

        #region Accesors

        #region General

        /// <summary>
        /// Order unique identifier
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Requesition number
        /// </summary>
        public string RequisitionNumber
        {
            get { return requisitionNumber; }
        }

        /// <summary>
        /// Order number
        /// </summary>
        public string OrderNumber
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }

        /// <summary>
        /// Department unique identifier
        /// </summary>
        public Nullable<int> DepartmentId
        {
            // Setting the id changes only departmentId; departmentName and the department record
            // are separate fields and keep their old values.
            get { return departmentId; }
            set { departmentId = value; }
        }

        /// <summary>
        /// Department name
        /// </summary>
        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        /// <summary>
        /// Company unique identifier
        /// </summary>
        public Nullable<int> CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        /// <summary>
        /// Company code
        /// </summary>
        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        /// <summary>
        /// Supplier unique identifier
        /// </summary>
        public Nullable<int> SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        /// <summary>
        /// Supplier name
        /// </summary>
        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        /// <summary>
        /// Supplier code
        /// </summary>
        public string SupplierCode
        {
            get { return supplierCode; }
            set { supplierCode = value; }
        }

        /// <summary>
        /// Supplier address
        /// </summary>
        public string SupplierAddress
        {
            get { return supplierAddress; }
            set { supplierAddress = value; }
        }

        /// <summary>
        /// Supplier phone number
        /// </summary>
        public string SupplierPhone
        {
            get { return supplierPhone; }
            set { supplierPhone = value; }
        }

        /// <summary>
        /// Supplier E-mail address
        /// </summary>
        public string SupplierEmail
        {
            get { return supplierEmail; }
            set { supplierEmail = value; }
        }

        /// <summary>
        /// Supplier fax number
        /// </summary>
        public string SupplierFax
        {
            get { return supplierFax; }
            set { supplierFax = value; }
        }

        /// <summary>
        /// Supplier FAO
        /// </summary>
        public string SupplierFAO
        {
            get { return supplierFAO; }
            set { supplierFAO = value; }
        }

        /// <summary>
        /// Delivery location unique identifier
        /// </summary>
        public Nullable<int> DeliveryId
        {
            // Reads and writes deliveryLocationId, the Delivery_ID column.
            get { return deliveryLocationId; }
            set { deliveryLocationId = value; }
        }

        /// <summary>
        /// Delivery location name
        /// </summary>
        public string DeliveryName
        {
            get { return deliveryName; }
            set { deliveryName = value; }
        }

        /// <summary>
        /// Delivery location address
        /// </summary>
        public string DeliveryAddress
        {
            get { return deliveryAddress; }
            set { deliveryAddress = value; }
        }

        /// <summary>
        /// Delivery location phone number
        /// </summary>
        public string DeliveryPhone
        {
            get { return deliveryPhone; }
            set { deliveryPhone = value; }
        }

        /// <summary>
        /// Delivery paid by
        /// </summary>
        public PaidBy DeliveryPaidBy
        {
            get
            {
                // Starts as Supplier, although every case below assigns paidBy again.
                var paidBy = PaidBy.Supplier;

                // Codes are matched case-sensitively: "C" is Client, "Cl" is Collection, "U" is Us
                // and "N" is NoDelivery.
                switch (deliveryPaidBy)
                {
                    case "C":
                        paidBy = PaidBy.Client;
                        break;
                    case "Cl":
                        paidBy = PaidBy.Collection;
                        break;
                    case "U":
                        paidBy = PaidBy.Us;
                        break;
                    case "N":
                        paidBy = PaidBy.NoDelivery;
                        break;
                    // Any other value, including null, an empty string, "S" or a lowercase "c",
                    // reads as Supplier.
                    default:
                        paidBy = PaidBy.Supplier;
                        break;
                }

                return paidBy;
            }

            // Reverses the getter's mapping, so each named PaidBy value round-trips to the same
            // code.
            set
            {
                string v;
                switch (value)
                {
                    case PaidBy.Us:
                        v = "U";
                        break;
                    case PaidBy.Collection:
                        v = "Cl";
                        break;
                    case PaidBy.Client:
                        v = "C";
                        break;
                    case PaidBy.NoDelivery:
                        v = "N";
                        break;
                    // Supplier and any value outside the named cases are stored as "S". A stored
                    // code such as "X" therefore reads as Supplier and is saved back as "S".
                    default:
                        v = "S";
                        break;
                }

                deliveryPaidBy = v;
            }
        }

        /// <summary>
        /// Delivery date
        /// </summary>
        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
            set { deliveryDate = value; }
        }

        /// <summary>
        /// Delivery term identifier
        /// </summary>
        public int TermId
        {
            get { return termId; }
            set { termId = value; }
        }

        /// <summary>
        /// Delivery terms
        /// </summary>
        [Obsolete("This property is obsolete")]
        public string Terms
        {
            get { return terms; }
            set { terms = value; }
        }

        /// <summary>
        /// Base currency name
        /// </summary>
        public string BaseCurrencyName
        {
            // Returns the obsolete base currency name column as stored; it is not looked up from
            // baseCurrencyId.
            get { return baseCurrencyName; }
        }

        /// <summary>
        /// Base currency symbol
        /// </summary>
        public string BaseCurrencySymbol
        {
            get { return baseCurrencySymbol; }
        }

        /// <summary>
        /// Order currency (currency)
        /// </summary>
        public string Currency
        {
            get { return currency; }
        }

        /// <summary>
        /// Order currency symbol (Order Currency)
        /// </summary>
        public string OrderCurrencySymbol
        {
            // Settable even though the field is a virtual column; a value set here lives only on
            // this instance.
            get { return orderCurrencySymbol; }
            set { orderCurrencySymbol = value; }
        }

        /// <summary>
        /// Vat status
        /// </summary>
        public string VatStatus
        {
            get { return vatStatus; }
            set { vatStatus = value; }
        }

        /// <summary>
        /// Currency conversion rate
        /// </summary>
        public decimal CurrencyConvRate
        {
            get { return currencyConvRate; }
            set { currencyConvRate = value; }
        }

        /// <summary>
        /// Order general comments
        /// </summary>
        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        /// <summary>
        /// Supplier comments
        /// </summary>
        public string SupplierComments
        {
            get { return supplierComments; }
            set { supplierComments = value; }
        }

        /// <summary>
        /// Order total
        /// </summary>
        public decimal OrderTotal
        {
            // A plain field write; setting the total does not recompute it from the order items,
            // and totalInBaseCurrency keeps its previous value.
            get { return orderTotal; }
            set { orderTotal = value; }
        }

        /// <summary>
        /// Order status
        /// </summary>
        public PurchaseOrderStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Requested by user unique identifier
        /// </summary>
        public int RequestedById
        {
            // Changing the requester id does not change the read-only names and email, so those
            // keep describing the earlier requester until the fields are reloaded.
            get { return requestedById; }
            set { requestedById = value; }
        }

        /// <summary>
        /// Requested by user first name
        /// </summary>
        public string RequestedFirstName
        {
            get { return requestedFirstName; }
        }

        /// <summary>
        /// Requested by user last name
        /// </summary>
        public string RequestedLastName
        {
            get { return requestedLastName; }
        }

        /// <summary>
        /// Requested by user full name
        /// </summary>
        public string RequestedByFullName
        {
            // Built from the two accessors on every read; requestedFirstName "Ann" and
            // requestedLastName null give "Ann ".
            get { return String.Format(FULL_NAME_FORMAT, RequestedFirstName, RequestedLastName); }
        }

        /// <summary>
        /// Requested by user E-mail address
        /// </summary>
        public string RequestedEmail
        {
            get { return requestedEmail; }
        }

        /// <summary>
        /// Requested date
        /// </summary>
        public DateTime RequestedDate
        {
            get { return requestedDate; }
            set { requestedDate = value; }
        }

        /// <summary>
        /// Authorized by user unique identifier
        /// </summary>
        public Nullable<int> AuthorizedById
        {
            // As with the requester, setting this id leaves the authorizer's names, email and
            // authorizedDate untouched.
            get { return authorizedById; }
            set { authorizedById = value; }
        }

        /// <summary>
        /// Authorized by user first name
        /// </summary>
        public string AuthorizedFirstName
        {
            get { return authorizedFirstName; }
        }

        /// <summary>
        /// Authorized by user last name
        /// </summary>
        public string AuthorizedLastName
        {
            get { return authorizedLastName; }
        }

        /// <summary>
        /// Authorized by user full name
        /// </summary>
        public string AuthorizedByFullName
        {
            get { return String.Format(FULL_NAME_FORMAT, AuthorizedFirstName, AuthorizedLastName); }
        }

        /// <summary>
        /// Authorized by user E-mail address
        /// </summary>
        public string AuthorizedEmail
        {
            get { return authorizedEmail; }
        }

        /// <summary>
        /// Authorized date
        /// </summary>
        public Nullable<DateTime> AuthorizedDate
        {
            // Read-only and nullable; the accessor offers no way to set or clear the authorization
            // date.
            get { return authorizedDate; }
        }

        /// <summary>
        /// Forward to user unique identifier
        /// </summary>
        public Nullable<int> ForwardToId
        {
            // Setting the forward target id does not update the forwardee's names or email fields.
            get { return forwardToId; }
            set { forwardToId = value; }
        }

        /// <summary>
        /// Forward to user first name
        /// </summary>
        public string ForwardToFirstName
        {
            get { return forwardToFirstName; }
        }

        /// <summary>
        /// Forward to user last name
        /// </summary>
        public string ForwardToLastName
        {
            get { return forwardToLastName; }
        }

        /// <summary>
        /// Forward to user full name
        /// </summary>
        public string ForwardToFullName
        {
            // Same formatting as the other full names, so a forwardee with no names reads as a
            // single space.
            get { return String.Format(FULL_NAME_FORMAT, ForwardToFirstName, ForwardToLastName); }
        }

        /// <summary>
        /// Forward to user E-mail address
        /// </summary>
        public string ForwardToEmail
        {
            get { return forwardToEmail; }
        }

        /// <summary>
        /// Flag that determines whether the order is deleted or not
        /// </summary>
        public bool IsDeleted
        {
            // Flipping this value changes only the flag; no date or user field in this class is
            // set alongside it.
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        /// <summary>
        /// Rejected by user unique identifier
        /// </summary>
        public Nullable<int> RejectedById
        {
            // Settable, while the rejecter's email, names and date are read-only and are not
            // updated by this setter.
            get { return rejectedById; }
            set { rejectedById = value; }
        }

        /// <summary>
        /// Rejected by user E-mail address
        /// </summary>
        public string RejectedByEmail
        {
            get { return rejectedByEmail; }
        }

        /// <summary>
        /// Rejected by user first name
        /// </summary>
        public string RejectedByFirstName
        {
            get { return rejectedByFirstName; }
        }

        /// <summary>
        /// Rejected by user last name
        /// </summary>
        public string RejectedByLastName
        {
            get { return rejectedByLastName; }
        }

        /// <summary>
        /// Rejected by user full name
        /// </summary>
        public string RejectedByFullName
        {
            // Uses the lowercase string alias, which is the same System.String.Format call as the
            // other full-name accessors.
            get { return string.Format(FULL_NAME_FORMAT, RejectedByFirstName, RejectedByLastName); }
        }

        /// <summary>
        /// Rejected date
        /// </summary>
        public Nullable<DateTime> RejectedDate
        {
            // Nullable; it stays null unless the rejectedDate field was assigned.
            get { return rejectedDate; }
        }

        /// <summary>
        /// Amendment by user unique identifier
        /// </summary>
        public Nullable<int> AmendmentById
        {
            // Exposes only the amendment user id; the amendment email and name columns have no
            // accessor in this class body.
            get { return amendmentById; }
            set { amendmentById = value; }
        }
        #endregion
        #endregion
    }
}
