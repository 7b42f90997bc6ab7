/*
 * Exposes a filtered, sorted and paged search over purchase request requisitions to callers that
 * use service-layer types, and hands the work to the business-layer
 * QvPurchaseRequestRequsitionCollection. Each public method builds a fresh business collection
 * from the same set of search filters, copies sort and paging settings from the descriptor into
 * it, and runs one query step. It then writes the row count, and for all but Load the page number,
 * back into the descriptor and converts the result. The descriptor is both input and output, since
 * callers read RowCount and PageNumber from it after the call. No state is kept between calls, so
 * every call repeats the full filter set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using static VelneNix.Enterprise.ServiceLayer.Objects.SlSupplier;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// Static and field-free, so each call builds its own business collection and nothing carries
    /// over between calls except what the caller keeps in the descriptor and passes back.
    /// </summary>
    public static class SlPurchaseRequestRequsitionCollection
    {
        /// <summary>
        /// Runs the first query for the given filters and returns null, not an empty sequence, when
        /// nothing is found, so callers must check for null before enumerating. Null filter
        /// arguments are passed straight through, and the business collection decides how they
        /// restrict the search.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestRequsition> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, String orderNumber, 
                                                                         String requisitionNumber, String personName, String productName, String productCode, 
                                                                         String chargeToName, String supplierName, String departmentName,
                                                                         String deliveryLocationName, String companyCode, DateTime? orderDateFrom,
                                                                         DateTime? orderDateTo, Decimal? orderTotalFrom, 
                                                                         Decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, 
                                                                         String internalComment, String supplierComment,
                                                                         FederalSunshineClasification federalSunshineClasification, 
                                                                         String recipient, String requestedBy, String authorizedBy)
        {
            // Enum arguments are cast to their business-layer counterparts. C# enum casts go by
            // underlying numeric value, not by member name, so each enum pair must keep matching
            // values. A null status stays null through the nullable cast, while
            // federalSunshineClasification is non-nullable and always passes a value.
            QvPurchaseRequestRequsitionCollection items = new QvPurchaseRequestRequsitionCollection(userId, orderNumber, requisitionNumber, 
                                                                                                     personName, productName, productCode, 
                                                                                                     chargeToName, supplierName, departmentName,
                                                                                                     deliveryLocationName, companyCode, orderDateFrom,
                                                                                                     orderDateTo, orderTotalFrom, 
                                                                                                     orderTotalTo, (BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, 
                                                                                                     internalComment, supplierComment, 
                                                                                                     (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification, 
                                                                                                     recipient, requestedBy, authorizedBy);

            // Copies sort and paging settings before the query step so the business collection
            // already holds them when Load runs.
            SetLoadParameters(descriptor, items);

            // hasResults drives every output below: when it is false the descriptor gets RowCount
            // 0 and the method returns null.
            bool hasResults = items.Load();

            // Only RowCount is written back here, so descriptor.PageNumber keeps whatever value
            // the caller supplied.
            descriptor.RowCount = hasResults ? items.RowCount : 0;

            // FillList copies the rows into a new list, so the returned sequence is fully built
            // before the business collection goes out of scope.
            return hasResults ? FillList(items) : null;
        }

        /// <summary>
        /// Steps one page forward from descriptor.PageNumber. The filters are rebuilt from the
        /// arguments on every call, so passing values that differ from the previous call changes
        /// the search rather than just the page.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestRequsition> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId,
                                                                            String orderNumber, String requisitionNumber,
                                                                            String personName, String productName, String productCode,
                                                                            String chargeToName, String supplierName, String departmentName,
                                                                            String deliveryLocationName, String companyCode, DateTime? orderDateFrom,
                                                                            DateTime? orderDateTo, Decimal? orderTotalFrom, 
                                                                            Decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, 
                                                                            String internalComment, String supplierComment,
                                                                            SlSupplier.FederalSunshineClasification federalSunshineClasification,
                                                                            String recipient, String requestedBy, String authorizedBy)
        {
            QvPurchaseRequestRequsitionCollection items = new QvPurchaseRequestRequsitionCollection(userId, orderNumber, requisitionNumber,
                                                                                                    personName, productName, productCode,
                                                                                                    chargeToName, supplierName, departmentName,
                                                                                                    deliveryLocationName, companyCode, orderDateFrom,
                                                                                                    orderDateTo, orderTotalFrom, 
                                                                                                    orderTotalTo, (BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, 
                                                                                                    internalComment, supplierComment,
                                                                                                    (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
                                                                                                    recipient, requestedBy, authorizedBy);

            SetLoadParameters(descriptor, items);

            bool hasResults = items.NextPage(true);

            descriptor.RowCount = hasResults ? items.RowCount : 0;
            // Copies back the page number the business collection holds after the step, even when
            // no rows came back. For example, a descriptor sent in with PageNumber 2 leaves with
            // whatever page the collection reports, and SetLoadParameters feeds that value into
            // the next NextPage or PreviousPage call.
            descriptor.PageNumber = items.PageNumber;

            return hasResults ? FillList(items) : null;
        }

        /// <summary>
        /// Mirror of NextPage that steps one page back. Output handling is the same, including
        /// RowCount 0 and a null result when the step yields no rows.
        /// </summary>
        public static IEnumerable<SlQvPurchaseRequestRequsition> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId,
                                                                                String orderNumber, String requisitionNumber,
                                                                                String personName, String productName, String productCode,
                                                                                String chargeToName, String supplierName,
                                                                                String departmentName, String deliveryLocationName, String companyCode,
                                                                                DateTime? orderDateFrom,
                                                                                DateTime? orderDateTo, Decimal? orderTotalFrom,
                                                                                Decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status,
                                                                                String internalComment, String supplierComment,
                                                                                SlSupplier.FederalSunshineClasification federalSunshineClasification,
                                                                                String recipient, String requestedBy, String authorizedBy)
        {
            QvPurchaseRequestRequsitionCollection items = new QvPurchaseRequestRequsitionCollection(userId, orderNumber, requisitionNumber,
                                                                                                        personName, productName, productCode,
                                                                                                        chargeToName, supplierName, departmentName,
                                                                                                        deliveryLocationName, companyCode, orderDateFrom,
                                                                                                        orderDateTo, orderTotalFrom, 
                                                                                                        orderTotalTo, (BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, 
                                                                                                        internalComment, supplierComment,
                                                                                                        (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
                                                                                                        recipient, requestedBy, authorizedBy);

            SetLoadParameters(descriptor, items);

            bool hasResults = items.PreviousPage(true);

            descriptor.RowCount = hasResults ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return hasResults ? FillList(items) : null;
        }

        /// <summary>
        /// Runs the same first query as Load but returns the rows as a DataTable built by the
        /// business collection instead of service-layer objects. Unlike Load, it also writes
        /// PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor,
                                                Int32 userId, String orderNumber, String requisitionNumber,
                                                String personName, String productName, String productCode,
                                                String chargeToName, String supplierName, String departmentName,
                                                String deliveryLocationName, String companyCode, DateTime? orderDateFrom,
                                                DateTime? orderDateTo, Decimal? orderTotalFrom, 
                                                Decimal? orderTotalTo, SlPurchaseRequestOrder.PurchaseOrderStatusGroup? status, 
                                                String internalComment, String supplierComment,
                                                SlSupplier.FederalSunshineClasification federalSunshineClasification,
                                                String recipient, String requestedBy, String authorizedBy)
        {
            QvPurchaseRequestRequsitionCollection items = new QvPurchaseRequestRequsitionCollection(userId, orderNumber, requisitionNumber,
                                                                                                    personName, productName, productCode,
                                                                                                    chargeToName, supplierName, departmentName,
                                                                                                    deliveryLocationName, companyCode, orderDateFrom,
                                                                                                    orderDateTo, orderTotalFrom, 
                                                                                                    orderTotalTo, (BusinessLayer.Objects.PurchaseRequestOrder.PurchaseOrderStatusGroup?)status, 
                                                                                                    internalComment, supplierComment,
                                                                                                    (BusinessLayer.Objects.Supplier.FederalSunshineClasification)federalSunshineClasification,
                                                                                                    recipient, requestedBy, authorizedBy);

            SetLoadParameters(descriptor, items);

            bool hasResults = items.Load();

            descriptor.RowCount = hasResults ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            // Returns null instead of an empty table when nothing matches.
            return hasResults ? items.ConvertToDataTable() : null;
        }
        /// <summary>
        /// SetLoadParameters copies descriptor.OrderBy without any mapping, so a sort key such as
        /// this string reaches the business collection exactly as written.
        /// </summary>
        public const String ORDER_BY_AUTHORIZED_DATE = "Authorized_Date";

        /// <summary>
        /// Shared by every query method in this class. The four values are copied one to one with
        /// no checks here, so any page number or rows-per-page value, including zero, reaches the
        /// business collection unchanged.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                                                QvPurchaseRequestRequsitionCollection requsitions)
        {
            requsitions.OrderBy = descriptor.OrderBy;
            requsitions.OrderDirection = descriptor.OrderDirection;
            requsitions.PageNumber = descriptor.PageNumber;
            requsitions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Materialises the business collection into a new list by enumerating it once. Adding each
        /// element compiles only because the enumerated type is assignable to
        /// SlQvPurchaseRequestRequsition, directly or through an implicit conversion. An empty
        /// collection would give an empty list, but the callers in this class reach here only when
        /// hasResults is true.
        /// </summary>
        internal static IEnumerable<SlQvPurchaseRequestRequsition> FillList(QvPurchaseRequestRequsitionCollection requsitions)
        {
            List<SlQvPurchaseRequestRequsition> list = new List<SlQvPurchaseRequestRequsition>();

            foreach (var item in requsitions)
            {
                list.Add(item);
            }

            return list;
        }

    }
}
