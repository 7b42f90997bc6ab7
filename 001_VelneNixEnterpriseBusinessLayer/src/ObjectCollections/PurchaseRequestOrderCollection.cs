/*
 * Builds filtered queries over purchase request orders, covering search, status, approval-state,
 * invoicing, supplier, duplicate and email-parsing lookups. The constructor maps each Filter
 * member to a LoadMethod name, and ConvertIntoMethodParams maps it to a fixed positional argument
 * layout. The conversion runs first, as part of the base constructor call, and throws on a wrong
 * count. Several filters reuse key names such as UserId, OrderNumber, SupplierId and CompanyId,
 * but each reads them from its own argument index, so one argument array cannot be shared between
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Which query the inherited collection runs is set at construction through LoadMethod and the
    /// parameter array.
    /// </summary>
    public class PurchaseRequestOrderCollection : PersistentEntityCollection<PurchaseRequestOrder>
    {
        #region Fields
        /// <summary>
        /// Key names sent with the filter parameters. ConvertIntoMethodParams writes the same
        /// strings as literals, so editing a value here does not change what is sent.
        /// </summary>
        internal struct SearchArgs
        {
            #region Search Parameters
            public const string CURRENT_USER_ID = "UserId";
            public const string PURCHASE_ORDER_ID = "OrderId";
            public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
            public const string PURCHASE_ORDER_REQUISITION_NUMBER = "RequisitionNumber";
            public const string INVOICE_ID = "InvoiceId";
            public const string PERSON_NAME = "PersonName";
            public const string PRODUCT_NAME = "ProductName";
            public const string PRODUCT_CODE = "ProductCode";
            public const string CHARGE_TO_NAME = "ChargeToName";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string ORDER_DATE_FROM = "OrderDateFrom";
            public const string ORDER_DATE_TO = "OrderDateTo";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string COMPANY_NAME = "CompanyName";
            public const string ORDER_TOTAL_FROM = "OrderTotalFrom";
            public const string ORDER_TOTAL_TO = "OrderTotalTo";
            public const string STATUS = "Status";
            public const string ORDERS_INVOICABLE_FROM = "OrdersInvoicableFrom";
            public const string SEARCH_STRING = "SearchString";
            public const string REQUISITIONER_USER_ID = "RequisitionerUserId";
            public const string APPROVER_USER_ID = "ApproverUserId";
            public const string FORWARDED_USER_ID = "ForwardedUserId";
            public const string REJECTER_USER_ID = "RejecterUserId";
            #endregion

            public const string SUPPLIER_ID = "SupplierId";
            public const string COMPANY_ID = "CompanyId";
            public const string INTERNAL_COMMENTS = "InternalComments";
            public const string SUPPLIER_COMMENTS = "SupplierComments";
            public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
            public const string RECIPIENT = "Recipient";
            public const string CURRENCY_ID = "CurrencyId";
            public const string CATEGORY_ID = "CategoryId";
            public const string PARENT_DEPARTMENT_ID = "ParentDepartmentId";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string DELIVERY_DATE_FROM = "DeliveryDateFrom";
            public const string DELIVERY_DATE_TO = "DeliveryDateTo";
            public const string ATTRIBUTES = "Attributes";
            public const string ARCHIVED_STATUS = "ArchivedStatus";
            public const string BUDGET_DATEFROM = "BudgetDateFrom";
            public const string BUDGET_DATETO = "BudgetDateTo";
            public const string REQUESTEON_DATE_FROM = "RequestedOnDateFrom";
            public const string REQUESTEON_DATE_TO = "RequestedOnDateTo";
            public const string FOR_EMAIL = "ForEmail";
        }

        /// <summary>
        /// Chooses both the LoadMethod name and the argument layout. Every member maps to a load
        /// method of the same name except Revisions.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            Revisions,
            ByStatus,
            ByInvoice,
            BySupplier,
            AllAuthorizedBySearchParameters,
            AllNotInvoicedBySearchParameters,
            Duplicates,
            MyWaitingForApproval,
            OtherWaitingForApproval,
            MyApproved,
            OtherApproved,
            MyRejected,
            OtherRejected,
            ForEmailParseByFromEmail,
            ForEmailParse
        }
        #endregion

        #region Constructors
        /// <summary>
        /// No Filter is given to choose a load method, so "All" is set here directly.
        /// </summary>
        public PurchaseRequestOrderCollection()
            : base()
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// A wrong argument count throws inside the base call, before this switch assigns
        /// LoadMethod.
        /// </summary>
        public PurchaseRequestOrderCollection(PurchaseRequestOrderCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case PurchaseRequestOrderCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case PurchaseRequestOrderCollection.Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case PurchaseRequestOrderCollection.Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case PurchaseRequestOrderCollection.Filter.ByStatus:
                    this.LoadMethod = "ByStatus";
                    break;
                // Revisions loads through "ByPurchaseOrder", keyed by the order number passed as
                // its one argument.
                case PurchaseRequestOrderCollection.Filter.Revisions:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case PurchaseRequestOrderCollection.Filter.ByInvoice:
                    this.LoadMethod = "ByInvoice";
                    break;
                case PurchaseRequestOrderCollection.Filter.BySupplier:
                    this.LoadMethod = "BySupplier";
                    break;
                case PurchaseRequestOrderCollection.Filter.AllAuthorizedBySearchParameters:
                    this.LoadMethod = "AllAuthorizedBySearchParameters";
                    break;
                case PurchaseRequestOrderCollection.Filter.AllNotInvoicedBySearchParameters:
                    this.LoadMethod = "AllNotInvoicedBySearchParameters";
                    break;                
                case PurchaseRequestOrderCollection.Filter.Duplicates:
                    this.LoadMethod = "Duplicates";
                    break;
                case PurchaseRequestOrderCollection.Filter.MyWaitingForApproval:
                    LoadMethod = "MyWaitingForApproval";
                    break;
                case PurchaseRequestOrderCollection.Filter.OtherWaitingForApproval:
                    LoadMethod = "OtherWaitingForApproval";
                    break;
                case PurchaseRequestOrderCollection.Filter.MyApproved:
                    LoadMethod = "MyApproved";
                    break;
                case PurchaseRequestOrderCollection.Filter.OtherApproved:
                    LoadMethod = "OtherApproved";
                    break;
                case PurchaseRequestOrderCollection.Filter.MyRejected:
                    LoadMethod = "MyRejected";
                    break;
                case PurchaseRequestOrderCollection.Filter.OtherRejected:
                    LoadMethod = "OtherRejected";
                    break;
                case Filter.ForEmailParseByFromEmail:
                    LoadMethod = "ForEmailParseByFromEmail";
                    break;
                case Filter.ForEmailParse:
                    LoadMethod = "ForEmailParse";
                    break;
                // Only reached by a Filter cast from an undeclared integer. Such a value gets no
                // parameters from ConvertIntoMethodParams: an empty array, or null when no
                // arguments were given.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived types pass already-named parameters to the base, skipping the Filter
        /// mapping and its count checks.
        /// </summary>
        protected PurchaseRequestOrderCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// As above, but with the load method name given directly instead of derived from a Filter.
        /// </summary>
        protected PurchaseRequestOrderCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Maps positional args to named pairs by fixed index for the chosen filter, after checking
        /// the exact count. Most values go through ?? so that null becomes DBNull.Value; values
        /// added without it are sent as given, including null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(PurchaseRequestOrderCollection.Filter filter, params object[] args)
        {
            // With no arguments the result is null and no count check runs, even for filters that
            // need arguments. All and AllValid with arguments fall through to an empty array
            // instead.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case PurchaseRequestOrderCollection.Filter.All:
                    break;
                case PurchaseRequestOrderCollection.Filter.AllValid:
                    break;
                case PurchaseRequestOrderCollection.Filter.BySearchParameters:
                    // Exactly 32 arguments are required, and the index alone decides the key. For
                    // example, to search by supplier name only, pass the user id at index 0, the
                    // name at index 10 and null elsewhere; a field added in the middle shifts
                    // every later index.
                    if (args.Count() != 32) throw new Exception("Wrong number of parameters!");                    
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));                    
                    methodParams.Add(new KeyValuePair<string, object>("OrderNumber", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("RequisitionNumber", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("PersonName", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ProductName", args[4] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ProductCode", args[5] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ChargeToName", args[6] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DeliveryLocationName", args[7] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OrderDateFrom", args[8] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OrderDateTo", args[9] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SupplierName", args[10] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DepartmentName", args[11] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CompanyName", args[12] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OrderTotalFrom", args[13] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OrderTotalTo", args[14] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Status", args[15] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("InternalComments", args[16] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SupplierComments", args[17] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("FSRC", args[18] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Recipient", args[19] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CategoryId", args[20] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DeliveryDateFrom", args[21] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DeliveryDateTo", args[22] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ParentDepartmentId", args[23] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DocumentName", args[24] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("DocumentAttached", args[25] ?? DBNull.Value));
                    // Attributes, ArchivedStatus and the two budget dates (indexes 26–29) skip the
                    // DBNull fallback, as does UserId at index 0, so a null at those positions is
                    // sent as a plain null.
                    methodParams.Add(new KeyValuePair<string, object>("Attributes", args[26]));
                    methodParams.Add(new KeyValuePair<string, object>("ArchivedStatus", args[27]));
                    methodParams.Add(new KeyValuePair<string, object>("BudgetDateFrom", args[28]));
                    methodParams.Add(new KeyValuePair<string, object>("BudgetDateTo", args[29]));
                    methodParams.Add(new KeyValuePair<string, object>("RequestedOnDateFrom", args[30] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("RequestedOnDateTo", args[31] ?? DBNull.Value));
                    break;
                case PurchaseRequestOrderCollection.Filter.ByStatus:
                    // Six arguments: the current user id, then RequisitionerUserId,
                    // ApproverUserId, ForwardedUserId and RejecterUserId, then Status. The first
                    // and last are sent as given; the four in between map null to DBNull.Value.
                    if (args.Count() != 6) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("RequisitionerUserId", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ApproverUserId", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("ForwardedUserId", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("RejecterUserId", args[4] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("Status", args[5]));
                    break;
                // The six approval-state filters share one layout, a single value sent as UserId.
                // Which orders come back depends only on the LoadMethod chosen in the constructor.
                case Filter.MyWaitingForApproval:
                case Filter.OtherWaitingForApproval:
                case Filter.MyApproved:
                case Filter.OtherApproved:
                case Filter.MyRejected:
                case Filter.OtherRejected:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    break;
                case PurchaseRequestOrderCollection.Filter.Revisions:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Revisions sends its argument as OrderNumber, not as an order id.
                    methodParams.Add(new KeyValuePair<string, object>("OrderNumber", args[0]));
                    break;
                case PurchaseRequestOrderCollection.Filter.ByInvoice:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("InvoiceId", args[0]));
                    break;
                case PurchaseRequestOrderCollection.Filter.BySupplier:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("SupplierId", args[0]));
                    break;
                // Two arguments, order number then supplier id, each with null mapped to
                // DBNull.Value.
                case PurchaseRequestOrderCollection.Filter.AllAuthorizedBySearchParameters:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("OrderNumber", args[0] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SupplierId", args[1] ?? DBNull.Value));
                    break;
                // Six arguments: user id (sent as given), then search string, supplier, company,
                // invoicable-from value and currency, each with the DBNull fallback. For example,
                // (5, null, 7, null, null, null) sends UserId 5, SupplierId 7 and DBNull.Value for
                // the other four.
                case PurchaseRequestOrderCollection.Filter.AllNotInvoicedBySearchParameters:
                    if (args.Count() != 6)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[1] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("SupplierId", args[2] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CompanyId", args[3] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("OrdersInvoicableFrom", args[4] ?? DBNull.Value));
                    methodParams.Add(new KeyValuePair<string, object>("CurrencyId", args[5] ?? DBNull.Value));
                    break;
                case PurchaseRequestOrderCollection.Filter.Duplicates:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Duplicates is the only filter that uses the OrderId key, and its id is sent
                    // as given.
                    methodParams.Add(new KeyValuePair<string, object>("OrderId", args[0]));
                    break;
                // Three arguments in the order ForEmail, CompanyId, OrderNumber, none with the
                // DBNull fallback.
                case Filter.ForEmailParseByFromEmail:
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("ForEmail", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("CompanyId", args[1]));
                    methodParams.Add(new KeyValuePair<string, object>("OrderNumber", args[2]));
                    break;
                // Same as ForEmailParseByFromEmail without the leading ForEmail value, so
                // CompanyId moves from index 1 to index 0 and OrderNumber from index 2 to index 1.
                case Filter.ForEmailParse:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("CompanyId", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("OrderNumber", args[1]));
                    break;
            }

            // Every filter that passed its count check ends here. For All, AllValid and undeclared
            // Filter values the list is still empty.
            return methodParams.ToArray();
        }
        #endregion
    }
}
