/*
 * Gives the service layer access to the business-layer purchase request order collection. Each
 * public method builds a fresh collection, copies sort and paging settings from the caller's
 * descriptor through SetLoadParameters, and runs one load or page move. It then writes RowCount
 * back into the descriptor, plus PageNumber for paging and DataTable calls, and returns service
 * objects or a DataTable. A failed load gives null and a RowCount of 0. AddItems and FillList
 * convert between the two layers' collection types.
 */
#region

using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlPurchaseRequestOrderCollection
    {
        #region Enumerators

        /// <summary>
        /// The filtered Load overload casts this enum by numeric value to
        /// PurchaseRequestOrderCollection.Filter. Each member must therefore keep the same position
        /// as its business-layer counterpart, and inserting or reordering members here quietly
        /// selects a different filter.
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

        #region Constants

        /// <summary>
        /// These are SQL sort expressions. This one sorts by PO_No and, where PO_No is NULL, falls
        /// back to PR_No, so orders without a PO number interleave by request number.
        /// </summary>
        public const string ORDER_BY_PONO_OR_PRNO = "IsNull(PRO.PO_No, PRO.PR_No)";
        public const string ORDER_BY_DATE_REQUESTED = "Requested_Date";
        public const string ORDER_BY_DATE_REJECTED = "RejectedDate";
        public const string ORDER_BY_SUPPLIER = "Supplier_Name";
        /// <summary>
        /// The first and last name are joined with a space, so 'Ann Zed' sorts before 'Bob Abel':
        /// ordering is by first name, then last name.
        /// </summary>
        public const string ORDER_BY_REQUESTED_BY = "Requested_First_Name + ' ' + Requested_Last_Name";
        public const string ORDER_BY_AUTHORISED_BY = "Authorized_First_Name + ' ' + Authorized_Last_Name";
        public const string ORDER_BY_FORWARD_TO = "ForwardTo_First_Name + ' ' + ForwardTo_Last_Name";
        public const string ORDER_BY_REJECT_BY = "RejectedBy_First_Name + ' ' + RejectedBy_Last_Name";
        public const string ORDER_BY_DEPARTMENT = "Department_Name";
        public const string ORDER_BY_ORDER_TOTAL = "Order_total";
        public const string ORDER_BY_COMPANY_NAME_CODE = "CompanyNameCode";
        public const string ORDER_BY_DEPARTMENT_NAME_CODE = "DepartmentNameCode";
        public const string ORDER_BY_PURCHASE_REQUEST_ID = "PRO.Purchase_Request_Order_ID";

        #endregion

        /// <summary>
        /// The descriptor is both input (sort, page, page size) and output (RowCount). This
        /// overload does not write PageNumber back.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrder> Load(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection();

            SetLoadParameters(descriptor, orders);

            bool success = orders.Load();

            // Setting 0 on failure keeps a reused descriptor from carrying the previous call's
            // count.
            descriptor.RowCount = success ? orders.RowCount : 0;

            // The default of an interface type is null, so callers must check for null before
            // enumerating.
            return success ? FillList(orders) : default(IEnumerable<SlPurchaseRequestOrder>);
        }

        /// <summary>
        /// The args are forwarded unchanged with the cast filter, and their count and types are not
        /// checked here.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrder> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection((PurchaseRequestOrderCollection.Filter)filter, args);

            SetLoadParameters(descriptor, orders);
            
            bool success = orders.Load();

            descriptor.RowCount = success ? orders.RowCount : 0;

            return success ? FillList(orders) : default(IEnumerable<SlPurchaseRequestOrder>);
        }

        /// <summary>
        /// The collection is built with the parameterless constructor, so no Filter or args apply
        /// to the page. PageNumber is copied back even on failure, so the descriptor follows the
        /// collection's page.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrder> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection();

            SetLoadParameters(descriptor, orders);

            bool success = orders.NextPage(true);

            descriptor.RowCount = success ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            return success ? FillList(orders) : default(IEnumerable<SlPurchaseRequestOrder>);
        }

        public static IEnumerable<SlPurchaseRequestOrder> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection();

           SetLoadParameters(descriptor, orders);

            bool success = orders.PreviousPage(true);

            descriptor.RowCount = success ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            return success ? FillList(orders) : default(IEnumerable<SlPurchaseRequestOrder>);
        }

        /// <summary>
        /// This runs the same unfiltered load as Load, but returns a DataTable and also copies
        /// PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderCollection orders = new PurchaseRequestOrderCollection();

            SetLoadParameters(descriptor, orders);

            bool success = orders.Load();

            descriptor.RowCount = success ? orders.RowCount : 0;
            descriptor.PageNumber = orders.PageNumber;

            return success ? orders.ConvertToDataTable() : default(DataTable);
        }

        /// <summary>
        /// When clear is true the existing contents are replaced; when false the new items are
        /// appended. A null orders sequence throws when the foreach enumerates it.
        /// </summary>
        internal static void AddItems(PurchaseRequestOrderCollection orderCollection,
            IEnumerable<SlPurchaseRequestOrder> orders,
            bool clear)
        {
            if(orderCollection == null)
            {
                orderCollection = new PurchaseRequestOrderCollection();
            }
            if(clear)
            {
                orderCollection.Clear();
            }

            foreach(SlPurchaseRequestOrder order in orders)
            {
                orderCollection.Add(order);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseRequestOrderCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// The foreach casts each element to PurchaseRequestOrder, and the Add relies on that type
        /// being assignable to SlPurchaseRequestOrder. A new List is returned, detached from the
        /// collection.
        /// </summary>
        internal static IEnumerable<SlPurchaseRequestOrder> FillList(PurchaseRequestOrderCollection orders) 
        {
            List<SlPurchaseRequestOrder> list = new List<SlPurchaseRequestOrder>();

            foreach(Enterprise.BusinessLayer.Objects.PurchaseRequestOrder o in orders)
            {
                list.Add(o);
            }

            return list;
        }
    }
}
