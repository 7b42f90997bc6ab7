/*
 * Wraps the business-layer QvDocumentInvoiceCollection so service-layer callers can load, page and
 * export QV document invoices through an SlObjectCollectionDescriptor. Each public method builds a
 * fresh collection, copies sort and paging settings from the descriptor onto it with
 * SetLoadParameters, runs the load or page step, then writes RowCount (and for paging and export,
 * PageNumber) back to the descriptor. The descriptor is the only state carried between calls, so a
 * caller pages by passing the same descriptor again. Loaded items are converted to
 * SlQvDocumentInvoice by FillList. A failed load yields null, not an empty list.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlQvDocumentInvoiceCollection
    {
        /// <summary>
        /// Cast by numeric value to QvDocumentInvoiceCollection.Filter, so ByIntegration = 0 must
        /// keep the same number as the matching business-layer member.
        /// </summary>
        public enum Filter
        {
            ByIntegration = 0
        }

        #region Sort Options

        /// <summary>
        /// Strings a caller may place in descriptor.OrderBy; SetLoadParameters passes that value to
        /// the collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "size";

        #endregion

        #region Load

        /// <summary>
        /// On success RowCount comes from the collection and a new list is returned; on failure
        /// RowCount is set to 0 and null is returned, so callers must test for null. PageNumber is
        /// not written back here, unlike the paging methods.
        /// </summary>
        public static IEnumerable<SlQvDocumentInvoice> Load(SlObjectCollectionDescriptor descriptor)
        {
            var companyCollection = new QvDocumentInvoiceCollection();
            SetLoadParameters(descriptor, companyCollection);
            if (companyCollection.Load())
            {
                descriptor.RowCount = companyCollection.RowCount;
                return FillList(companyCollection);
            }

            descriptor.RowCount = 0;

            return null;
        }

        public static IEnumerable<SlQvDocumentInvoice> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter is converted by its number and args are forwarded as given, so their
            // count and order must match what the business-layer filter expects.
            var companyCollection = new QvDocumentInvoiceCollection((QvDocumentInvoiceCollection.Filter)filter, args);
            SetLoadParameters(descriptor, companyCollection);
            if (companyCollection.Load())
            {
                descriptor.RowCount = companyCollection.RowCount;
                return FillList(companyCollection);
            }

            descriptor.RowCount = 0;

            return null;
        }

        /// <summary>
        /// PageNumber is copied back in both outcomes, so the descriptor tracks the collection's
        /// page even when no rows come back and the next call starts from it.
        /// </summary>
        public static IEnumerable<SlQvDocumentInvoice> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var companyCollection = new QvDocumentInvoiceCollection();
            SetLoadParameters(descriptor, companyCollection);
            if (companyCollection.NextPage(true))
            {
                descriptor.RowCount = companyCollection.RowCount;
                descriptor.PageNumber = companyCollection.PageNumber;
                return FillList(companyCollection);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = companyCollection.PageNumber;

            return null;
        }

        /// <summary>
        /// Mirrors NextPage, stepping backward; the descriptor again receives the collection's
        /// PageNumber whether or not the step succeeds.
        /// </summary>
        public static IEnumerable<SlQvDocumentInvoice> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var companyCollection = new QvDocumentInvoiceCollection();
            SetLoadParameters(descriptor, companyCollection);
            if (companyCollection.PreviousPage(true))
            {
                descriptor.RowCount = companyCollection.RowCount;
                descriptor.PageNumber = companyCollection.PageNumber;
                return FillList(companyCollection);
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = companyCollection.PageNumber;

            return null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the collection's ConvertToDataTable
        /// result and also reports PageNumber; null on failure.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var companyCollection = new QvDocumentInvoiceCollection();
            SetLoadParameters(descriptor, companyCollection);
            if (companyCollection.Load())
            {
                descriptor.RowCount = companyCollection.RowCount;
                descriptor.PageNumber = companyCollection.PageNumber;
                return companyCollection.ConvertToDataTable();
            }

            descriptor.RowCount = 0;
            descriptor.PageNumber = companyCollection.PageNumber;

            return null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// When clear is true the target is emptied before the items are appended in enumeration
        /// order; companies must not be null, since foreach over null throws
        /// NullReferenceException.
        /// </summary>
        internal static void AddItems(QvDocumentInvoiceCollection companyCollection, IEnumerable<SlQvDocumentInvoice> companies, bool clear)
        {
            if (companyCollection == null)
            {
                companyCollection = new QvDocumentInvoiceCollection();
            }

            if (clear)
            {
                companyCollection.Clear();
            }

            foreach (SlQvDocumentInvoice customer in companies)
            {
                companyCollection.Add(customer);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because every call works on a new
        /// collection that would otherwise carry no sort or paging settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvDocumentInvoiceCollection companies)
        {
            companies.OrderBy = descriptor.OrderBy;
            companies.OrderDirection = descriptor.OrderDirection;
            companies.PageNumber = descriptor.PageNumber;
            companies.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Copies every loaded item into a new list, so the result does not change if the
        /// collection is later altered; an empty collection gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvDocumentInvoice> FillList(QvDocumentInvoiceCollection companies)
        {
            List<SlQvDocumentInvoice> externalCompanies = new List<SlQvDocumentInvoice>();
            foreach (QvDocumentInvoice r in companies)
            {
                // The assignment converts each business-layer item to the service-layer type
                // without an explicit cast.
                SlQvDocumentInvoice customer = r;
                externalCompanies.Add(customer);
            }
            return externalCompanies;
        }

        #endregion
    }
}
