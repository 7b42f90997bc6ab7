/*
 * Serves ReportFavorite records to the service layer, either as a list of SlReportFavorite or as a
 * DataTable. Each public call creates a new business-layer ReportFavoriteCollection and loads it
 * with the descriptor's order, direction, page number and rows per page through SetLoadParameters.
 * It then performs a load or a page step. Results come back two ways: as the returned value and
 * through the descriptor. Every public method rewrites the descriptor's RowCount, and the paging
 * and DataTable calls also rewrite its PageNumber. A load that reports false gives null to the
 * caller and a RowCount of 0.
 */
using System.Collections.Generic;
using System.Data;
using SPM = VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BLL = VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using SL = VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
    public class SlReportFavoriteCollection {

        #region Constants

        /// <summary>
        /// Sort key strings; SetLoadParameters forwards descriptor.OrderBy without any check of its
        /// own, so these values are not enforced in this class.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "ReportId";
        public const string ORDER_BY_COLUMN_NUMBER = "ColumnNumber";
        public const string ORDER_BY_PROPERTY_NAME = "PropertyName";
        public const string ORDER_BY_COLUMN_HEADER = "ColumnHeader";
        public const string ORDER_BY_CREATEDBY = "createdby";
        public const string ORDER_BY_CREATEDON = "createdon";
        public const string ORDER_BY_MODIFIEDBY = "modifiedby";
        public const string ORDER_BY_MODIFIEDON = "modifiedon";

        #endregion

        #region Load methods

        /// <summary>
        /// Loads a collection of ReportFavorite entities based on specified collection descriptor.
        /// </summary>
        public static IEnumerable<SL.SlReportFavorite> Load(SlObjectCollectionDescriptor descriptor) {
            BLL.ReportFavoriteCollection reportFavorites = new BLL.ReportFavoriteCollection();

            SetLoadParameters(descriptor, reportFavorites);
            bool loaded = reportFavorites.Load();
            descriptor.RowCount = loaded ? reportFavorites.RowCount : 0;

            // A false result becomes null, so callers must null-check before enumerating, while a
            // successful load with no rows still gives an empty list.
            return (loaded ? FillList(reportFavorites) : null);
        }

        /// <summary>
        /// Loads a collection of ReportFavorite entities based on specified collection descriptor and filters.
        /// </summary>
        public static IEnumerable<SL.SlReportFavorite> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args) {
            // The cast to the business-layer Filter goes by underlying integer, so All, AllValid
            // and ByReportAndUser must sit at the same positions in both enums; args pass through
            // untouched.
            BLL.ReportFavoriteCollection reportFavorites = new BLL.ReportFavoriteCollection((BLL.ReportFavoriteCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportFavorites);
            bool loaded = reportFavorites.Load();
            descriptor.RowCount = loaded ? reportFavorites.RowCount : 0;

            return (loaded ? FillList(reportFavorites) : null);
        }

        /// <summary>
        /// Advances to the next page of a paginated collection of ReportFavorite entities.
        /// </summary>
        public static IEnumerable<SL.SlReportFavorite> NextPage(SlObjectCollectionDescriptor descriptor) {
            BLL.ReportFavoriteCollection reportFavorites = new BLL.ReportFavoriteCollection();

            SetLoadParameters(descriptor, reportFavorites);
            // Settings, including the caller's PageNumber, are applied first so the step starts
            // from that page. The resulting page is read back on the next lines even when the step
            // fails, so the descriptor shows where the collection ended up.
            bool loaded = reportFavorites.NextPage(true);
            descriptor.RowCount = loaded ? reportFavorites.RowCount : 0;
            descriptor.PageNumber = reportFavorites.PageNumber;

            return (loaded ? FillList(reportFavorites) : null);
        }

        /// <summary>
        /// Returns to the previous page of a paginated collection of ReportFavorite entities.
        /// </summary>
        public static IEnumerable<SL.SlReportFavorite> PreviousPage(SlObjectCollectionDescriptor descriptor) {
            BLL.ReportFavoriteCollection reportFavorites = new BLL.ReportFavoriteCollection();

            SetLoadParameters(descriptor, reportFavorites);
            bool loaded = reportFavorites.PreviousPage(true);
            descriptor.RowCount = loaded ? reportFavorites.RowCount : 0;
            descriptor.PageNumber = reportFavorites.PageNumber;

            return (loaded ? FillList(reportFavorites) : null);
        }

        /// <summary>
        /// Returns collection view converted into DataTable.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
            BLL.ReportFavoriteCollection reportFavorites = new BLL.ReportFavoriteCollection();

            SetLoadParameters(descriptor, reportFavorites);
            // Loads the page named by the descriptor instead of stepping, and unlike the
            // list-returning Load it also copies PageNumber back.
            bool loaded = reportFavorites.Load();
            descriptor.RowCount = loaded ? reportFavorites.RowCount : 0;
            descriptor.PageNumber = reportFavorites.PageNumber;

            return (loaded ? reportFavorites.ConvertToDataTable() : null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets parameters for the load operation based on service descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BLL.ReportFavoriteCollection reportFavorites) {
            // Copies exactly four settings one way; RowCount flows the other way, from collection
            // to descriptor, after loading.
            reportFavorites.OrderBy = descriptor.OrderBy;
            reportFavorites.OrderDirection = descriptor.OrderDirection;
            reportFavorites.PageNumber = descriptor.PageNumber;
            reportFavorites.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills the array with every entity retrieved from collection loaded from database.
        /// </summary>
        internal static IEnumerable<SL.SlReportFavorite> FillList(BLL.ReportFavoriteCollection reportFavorites) {
            List<SL.SlReportFavorite> sllist = new List<SL.SlReportFavorite>();

            // Each entity is converted by explicit cast to SlReportFavorite in the collection's
            // enumeration order. The filled List is returned whole, so enumerating the result does
            // not re-read the collection.
            foreach (VelneNix.Enterprise.BusinessLayer.Objects.ReportFavorite entity in reportFavorites) {
                sllist.Add((SL.SlReportFavorite)entity);
            }

            return sllist;
        }

        #endregion

        #region Types

        /// <summary>
        /// Inserting a member shifts every later value, which changes the business-layer filter
        /// that the filtered Load's cast selects.
        /// </summary>
        public enum Filter {
            All,
            AllValid,
            ByReportAndUser
        }

        #endregion
    }
}
