/*
 * Exposes transaction log error rows to the service layer through a business-layer query
 * collection. Every entry point creates a new QvTransactionLogErrorsCollection and pushes the
 * descriptor's order and paging into it with SetLoadParameters. It then performs a single load or
 * page step and reports RowCount back on the descriptor (and PageNumber for paging and DataTable
 * export). Successful rows are converted with FillList or ConvertToDataTable. Paging state
 * survives between calls only through the descriptor the caller passes in again.
 */
using System.Data;
using System.Collections.Generic;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

using VelneNix.Shared.ServiceLayer.Descriptors;

using CslaSyleDorBL = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvTransactionLogErrors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvTransactionLogErrorsCollection
    {
        /// <summary>
        /// BySearchParameters has value 0 and is mapped onto the business-layer filter by that
        /// numeric value, so adding members ahead of it would shift the mapping.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Unfiltered load. A failed load gives null with RowCount 0, and a successful empty load
        /// gives an empty list, so callers need to handle both.
        /// </summary>
        public static IEnumerable<SlQvTransactionLogErrors> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvTransactionLogErrorsCollection TransactionLogErrorss = new QvTransactionLogErrorsCollection();
            SetLoadParameters(descriptor, TransactionLogErrorss);

            bool result = TransactionLogErrorss.Load();

            descriptor.RowCount = result ? TransactionLogErrorss.RowCount : 0;

            if (result)
            {
                return FillList(TransactionLogErrorss);
            }

            return null;
        }

        /// <summary>
        /// The filter is cast by value and handed with args to the business-layer constructor.
        /// Unlike the paging methods, this does not copy PageNumber back.
        /// </summary>
        public static IEnumerable<SlQvTransactionLogErrors> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvTransactionLogErrorsCollection TransactionLogErrorss = new QvTransactionLogErrorsCollection((QvTransactionLogErrorsCollection.Filter)filter, args);
            SetLoadParameters(descriptor, TransactionLogErrorss);

            bool result = TransactionLogErrorss.Load();

            descriptor.RowCount = result ? TransactionLogErrorss.RowCount : 0;

            if (result)
            {
                return FillList(TransactionLogErrorss);
            }

            return null;
        }

        /// <summary>
        /// Advances from the page in the descriptor. PageNumber is written back regardless of
        /// success, but RowCount is only kept on success.
        /// </summary>
        public static IEnumerable<SlQvTransactionLogErrors> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvTransactionLogErrorsCollection TransactionLogErrorss = new QvTransactionLogErrorsCollection();
            SetLoadParameters(descriptor, TransactionLogErrorss);

            bool result = TransactionLogErrorss.NextPage(true);

            descriptor.RowCount = result ? TransactionLogErrorss.RowCount : 0;
            descriptor.PageNumber = TransactionLogErrorss.PageNumber;

            if (result)
            {
                return FillList(TransactionLogErrorss);
            }

            return null;
        }

        /// <summary>
        /// Same as NextPage but moves back one step; failure still yields null with RowCount 0.
        /// </summary>
        public static IEnumerable<SlQvTransactionLogErrors> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvTransactionLogErrorsCollection TransactionLogErrorss = new QvTransactionLogErrorsCollection();
            SetLoadParameters(descriptor, TransactionLogErrorss);

            bool result = TransactionLogErrorss.PreviousPage(true);

            descriptor.RowCount = result ? TransactionLogErrorss.RowCount : 0;
            descriptor.PageNumber = TransactionLogErrorss.PageNumber;

            if (result)
            {
                return FillList(TransactionLogErrorss);
            }

            return null;
        }

        /// <summary>
        /// Loads the current page settings and hands back a DataTable, or null when the load fails,
        /// updating RowCount and PageNumber first.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvTransactionLogErrorsCollection TransactionLogErrorss = new QvTransactionLogErrorsCollection();

            SetLoadParameters(descriptor, TransactionLogErrorss);

            bool result = TransactionLogErrorss.Load();

            descriptor.RowCount = result ? TransactionLogErrorss.RowCount : 0;
            descriptor.PageNumber = TransactionLogErrorss.PageNumber;

            return result ? TransactionLogErrorss.ConvertToDataTable() : null;
        }
        


        /// <summary>
        /// Copies ordering and paging onto the new collection. This must happen before the load
        /// call, or the collection runs with its own defaults.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvTransactionLogErrorsCollection TransactionLogErrorss)
        {
            TransactionLogErrorss.OrderBy = descriptor.OrderBy;
            TransactionLogErrorss.OrderDirection = descriptor.OrderDirection;
            TransactionLogErrorss.PageNumber = descriptor.PageNumber;
            TransactionLogErrorss.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each business-layer row to SlQvTransactionLogErrors and collects them in a List,
        /// so the caller gets a materialized sequence; an empty collection gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvTransactionLogErrors> FillList(QvTransactionLogErrorsCollection TransactionLogErrorss)
        {
            List<SlQvTransactionLogErrors> list = new List<SlQvTransactionLogErrors>();

            foreach (CslaSyleDorBL TransactionLogErrors in TransactionLogErrorss)
            {
                list.Add((SlQvTransactionLogErrors)TransactionLogErrors);
            }

            return list;
        }
    }
}
