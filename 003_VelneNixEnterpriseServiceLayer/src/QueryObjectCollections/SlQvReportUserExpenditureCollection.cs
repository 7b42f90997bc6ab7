/*
 * Static helpers that load user-expenditure report rows from the business layer and hand them back
 * as service-layer wrappers. Each entry point builds a business collection, copies sort and paging
 * from the caller's descriptor with SetLoadParameters, runs the load or page step, and writes
 * RowCount back, setting it to 0 if the load fails. Successful loads go through FillList to become
 * wrapper lists; GetAsDataTable returns a DataTable instead. On failure each method returns null,
 * not an empty list, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;


namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportUserExpenditureCollection
    {
        #region Enumerators
		
        /// <summary>
        /// Cast to the business Filter by numeric value, so order matters: BySuppliers (3) becomes
        /// the business member valued 3.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            ByDepartments,
            ByCompanies,
            BySuppliers,
            BySearchParametersForExpenditureAndInvoiced,
        }

        #endregion

        #region Constants

        /// <summary>
        /// Column names meant for the descriptor's OrderBy, which SetLoadParameters passes to the
        /// business collection as given.
        /// </summary>
        public const string ORDER_BY_ID = "User_ID";

        public const string ORDER_BY_EMAIL = "User_EmailId";

        public const string ORDER_BY_FIRSTNAME = "User_FirstName";

        public const string ORDER_BY_LASTNAME = "User_LastName";

        #endregion

        #region Methods
		
        /// <summary>
        /// The filter and arguments go to the business collection's constructor; RowCount is the
        /// collection's count when the load succeeds and 0 otherwise. PageNumber is not copied back
        /// here.
        /// </summary>
        public static IEnumerable<SlQvReportUserExpenditure> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            QvReportUserExpenditureCollection reportUsers = new QvReportUserExpenditureCollection((QvReportUserExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportUsers);

            Boolean isLoaded = reportUsers.Load();
            descriptor.RowCount = isLoaded ? reportUsers.RowCount : 0;

            if (isLoaded) return FillList(reportUsers);

            return null;
        }

        /// <summary>
        /// Same steps as Load, but the business load is awaited with the caller's cancellation
        /// token.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportUserExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor,
            CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            QvReportUserExpenditureCollection reportUsers = new QvReportUserExpenditureCollection((QvReportUserExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportUsers);

            Boolean isLoaded = await reportUsers.LoadAsync(cancellationToken);
            descriptor.RowCount = isLoaded ? reportUsers.RowCount : 0;

            if (isLoaded) return FillList(reportUsers);

            return null;
        }

        /// <summary>
        /// Builds the collection with no filter, so the page step runs from the descriptor's
        /// settings alone. Whatever page the collection ends on is written back to
        /// descriptor.PageNumber, so a second call starts from there.
        /// </summary>
        public static IEnumerable<SlQvReportUserExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportUserExpenditureCollection reportUsers = new QvReportUserExpenditureCollection();
            
            SetLoadParameters(descriptor, reportUsers);

            Boolean isLoaded = reportUsers.NextPage(true);
            descriptor.RowCount = isLoaded ? reportUsers.RowCount : 0;
            descriptor.PageNumber = reportUsers.PageNumber;

            if (isLoaded) return FillList(reportUsers);

            return null;
        }

        public static IEnumerable<SlQvReportUserExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportUserExpenditureCollection reportUsers = new QvReportUserExpenditureCollection();

            SetLoadParameters(descriptor, reportUsers);

            Boolean isLoaded = reportUsers.PreviousPage(true);
            descriptor.RowCount = isLoaded ? reportUsers.RowCount : 0;
            descriptor.PageNumber = reportUsers.PageNumber;

            if (isLoaded) return FillList(reportUsers);

            return null;
        }

        /// <summary>
        /// Also builds an unfiltered collection, loads it with the descriptor's paging, and
        /// converts the result to a DataTable; PageNumber is written back as in the page methods.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportUserExpenditureCollection reportUsers = new QvReportUserExpenditureCollection();

            SetLoadParameters(descriptor, reportUsers);

            Boolean isLoaded = reportUsers.Load();
            descriptor.RowCount = isLoaded ? reportUsers.RowCount : 0;
            descriptor.PageNumber = reportUsers.PageNumber;

            if (isLoaded) return reportUsers.ConvertToDataTable();

            return null;
        }
		
        /// <summary>
        /// Runs before every load or page step so the business collection carries the descriptor's
        /// sort order, direction, page and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportUserExpenditureCollection reportUsers)
        {
            reportUsers.OrderBy = descriptor.OrderBy;
            reportUsers.OrderDirection = descriptor.OrderDirection;
            reportUsers.PageNumber = descriptor.PageNumber;
            reportUsers.RowsPerPage = descriptor.RowsPerPage;
        }
	
        /// <summary>
        /// Each business row is added through the implicit conversion to its wrapper type, so the
        /// list holds wrappers in the collection's order.
        /// </summary>
        internal static IEnumerable<SlQvReportUserExpenditure> FillList(QvReportUserExpenditureCollection reportUsers)
        {
            List<SlQvReportUserExpenditure> list = new List<SlQvReportUserExpenditure>();

            foreach (QvReportUserExpenditure reportUser in reportUsers) list.Add(reportUser);

            return list;
        }

        #endregion
    }
}
