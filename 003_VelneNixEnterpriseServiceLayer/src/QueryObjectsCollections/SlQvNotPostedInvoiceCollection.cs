/*
 * Service-layer entry point for not-posted invoices that wraps the business-layer
 * QvNotPostedInvoiceCollection. Load and GetAsDataTable copy sort and paging settings from the
 * descriptor, run one query, write the row count back, convert the rows, and return null when
 * nothing is found. Post hands a list of ids straight to the business collection without using any
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using VelneNix.Enterprise.BusinessLayer.QueryObjectsCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectsCollections
{
    public static class SlQvNotPostedInvoiceCollection
    {
        #region Methods

        #region Load
        public static IEnumerable<SlQvNotPostedInvoice> Load(SlObjectCollectionDescriptor descriptor, 
                                                                SlQvNotPostedInvoiceCollection.Filter filter, params object[] args)
        {
            // The filter is cast by numeric value to the business enum, and args are passed
            // through untouched, so their number and order must match what the business collection
            // expects for that filter.
            QvNotPostedInvoiceCollection invoices = new QvNotPostedInvoiceCollection((QvNotPostedInvoiceCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            bool hasResults = invoices.Load();

            descriptor.RowCount = hasResults ? invoices.RowCount : 0;

            return hasResults ? FillList(invoices) : null;
        }
        #endregion
        #region GetAsDataTable
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Uses the parameterless constructor, so unlike Load no filter or arguments are
            // applied here.
            QvNotPostedInvoiceCollection invoices = new QvNotPostedInvoiceCollection();

            SetLoadParameters(descriptor, invoices);

            bool hasResults = invoices.Load();

            descriptor.RowCount = hasResults ? invoices.RowCount : 0;
            descriptor.PageNumber = invoices.PageNumber;

            return hasResults ? invoices.ConvertToDataTable() : null;
        }
        #endregion

        #region Post

        /// <summary>
        /// A fresh collection is created for each post and its boolean result is returned as is.
        /// PostAction is already the business-layer type, so no cast is needed.
        /// </summary>
        public static bool Post(List<Guid> guids, Guid companyId, QvNotPostedInvoiceCollection.PostAction action, bool isAPI)
        {
            QvNotPostedInvoiceCollection invoices = new QvNotPostedInvoiceCollection();
            return invoices.Post(guids, companyId, action, isAPI);
        }

        #endregion

        #region private

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                                                QvNotPostedInvoiceCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
        #region internal

        /// <summary>
        /// Copies the enumerated invoices into a new list, and each element must be assignable to
        /// SlQvNotPostedInvoice.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
        internal static IEnumerable<SlQvNotPostedInvoice> FillList(QvNotPostedInvoiceCollection invoices)
        {
            List<SlQvNotPostedInvoice> list = new List<SlQvNotPostedInvoice>();

            foreach (var invoice in invoices)
                list.Add(invoice);

            return list;
        }
        #endregion
        #endregion

        #region Enums

        /// <summary>
        /// Its values must stay numerically aligned with the business collection's Filter, because
        /// Load converts between the two by cast.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// 0.Collection by company code
            /// </summary>
            ByCompanyCode
        }


        #endregion
    }
}
