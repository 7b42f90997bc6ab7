/*
 * Serves searches for orders not yet invoiced. Each public method builds a
 * QvOrdersNotInvoicedCollection from the caller's filter values, copies ordering and paging from
 * the descriptor through SetLoadParameters, and makes one query call. Load, NextPage and
 * PreviousPage hand back SlQvOrdersNotInvoiced lists from FillList, and GetAsDataTable hands back
 * the collection's DataTable. The descriptor carries sort and page settings in and the row count
 * out, plus the page number from every method except Load. Any failed call returns null with
 * RowCount 0.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using System.Collections.Generic;

    public static class SlQvOrdersNotInvoicedCollection
    {
        #region Constants

        /// <summary>
        /// Column keys for descriptor.OrderBy, passed to the collection unchanged and used exactly
        /// as written, in lower camel case.
        /// </summary>
        public const string ORDER_BY_ORDER_NUMBER = "orderNumber";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_AUTHORISED_DATE = "dateAuthorized";
        public const string ORDER_BY_TOTAL = "orderTotal";
        public const string ORDER_BY_TOTAL_INVOICED = "invoiced";
        public const string ORDER_BY_TOTAL_UNINVOICED = "uninvoiced";

        #endregion

        #region Public Methods

        public static IEnumerable<SlQvOrdersNotInvoiced> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, System.DateTime? orderDateFrom, System.DateTime? orderDateTo, System.DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, System.DateTime? deliveryDateFrom, System.DateTime? deliveryDateTo, string includeArchived, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Data.DataTable attributes)
        {
            // No enum casts or nullable reads happen here. Every filter value, including the int
            // ids currencyId and termId, reaches the business collection as received.
            QvOrdersNotInvoicedCollection collection = new QvOrdersNotInvoicedCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

            SetLoadParameters(descriptor, collection);

            // Load leaves descriptor.PageNumber untouched, so the caller keeps the page number it
            // sent.
            bool result = collection.Load();

            // On failure the row count becomes 0 instead of keeping an earlier value.
            descriptor.RowCount = result ? collection.RowCount : 0;

            // Null marks failure; success with no matching orders still yields an empty list from
            // FillList.
            if (result)
            {
                return FillList(collection);
            }
            else
                return null;
        }

        public static IEnumerable<SlQvOrdersNotInvoiced> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, System.DateTime? orderDateFrom, System.DateTime? orderDateTo, System.DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, System.DateTime? deliveryDateFrom, System.DateTime? deliveryDateTo, string includeArchived, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Data.DataTable attributes)
        {
            QvOrdersNotInvoicedCollection collection = new QvOrdersNotInvoicedCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

            SetLoadParameters(descriptor, collection);

            // The forward move starts from the page number just copied from the descriptor.
            bool result = collection.NextPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;
            // The page the collection ended on is written back, so the caller's next call
            // continues from it.
            descriptor.PageNumber = collection.PageNumber;

            if (result)
            {
                return FillList(collection);
            }
            else
                return null;
        }

        public static IEnumerable<SlQvOrdersNotInvoiced> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, System.DateTime? orderDateFrom, System.DateTime? orderDateTo, System.DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, System.DateTime? deliveryDateFrom, System.DateTime? deliveryDateTo, string includeArchived, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Data.DataTable attributes)
        {
            QvOrdersNotInvoicedCollection collection = new QvOrdersNotInvoicedCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

            SetLoadParameters(descriptor, collection);

            // The backward move likewise starts from the copied page number.
            bool result = collection.PreviousPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;
            // The descriptor is updated with the resulting page, matching NextPage.
            descriptor.PageNumber = collection.PageNumber;

            if (result)
            {
                return FillList(collection);
            }
            else
                return null;
        }

        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, System.DateTime? orderDateFrom, System.DateTime? orderDateTo, System.DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, System.DateTime? deliveryDateFrom, System.DateTime? deliveryDateTo, string includeArchived, System.DateTime? budgetDateFrom, System.DateTime? budgetDateTo, System.Data.DataTable attributes)
        {
            QvOrdersNotInvoicedCollection collection = new QvOrdersNotInvoicedCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

            SetLoadParameters(descriptor, collection);

            // This is a plain Load, not a page move, yet the page number is still written back
            // below.
            bool result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (result)
            {
                // The DataTable comes from the same loaded collection, so it reflects the
                // descriptor's sort and paging settings.
                return collection.ConvertToDataTable();
            }
            else
                return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies ordering and paging onto a new collection. Every public method calls it before
        /// the query call, so the descriptor's settings apply to that call.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvOrdersNotInvoicedCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        /// <summary>
        /// Copies each business-layer QvOrdersNotInvoiced into a new list of SlQvOrdersNotInvoiced
        /// in enumeration order. It is internal, so it can be reached from elsewhere in the
        /// assembly.
        /// </summary>
        internal static IEnumerable<SlQvOrdersNotInvoiced> FillList(QvOrdersNotInvoicedCollection orders)
        {
            List<SlQvOrdersNotInvoiced> slicons = new List<SlQvOrdersNotInvoiced>();

            foreach (BusinessLayer.QueryObjects.QvOrdersNotInvoiced co in orders)
            {
                slicons.Add(co);
            }

            return slicons;
        }
    }
}
