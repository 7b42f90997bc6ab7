/*
 * Exposes application version records to the service layer by wrapping the business-layer
 * ApplicationVersionCollection. Each public method builds a fresh collection and copies ordering
 * and paging settings from the caller's descriptor through SetLoadParameters. It then runs one
 * load or page move and writes the results back into that same descriptor. Nothing is kept between
 * calls, so the descriptor alone carries the paging position from one request to the next.
 * FillList turns the loaded rows into service objects, GetAsDataTable returns them as a DataTable,
 * and a failed load yields null rather than an empty result.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using VelneNix.Common;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlApplicationVersionCollection
    {
        #region Sub classes
        /// <summary>
        /// The Load overload casts this enum by numeric value to
        /// ApplicationVersionCollection.Filter, so its members must keep the same order as that
        /// enum; inserting one here shifts every later mapping.
        /// </summary>
        public enum Filter
        {
            All,
            ByVersion
        }
        #endregion

        #region Constants
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_DESCRIPTION = "description";
        public const string ORDER_BY_VERSION = "version";
        #endregion

        #region Public static methods
        /// <summary>
        /// Loads with the collection's default filter. On failure RowCount is reset to 0 and null
        /// is returned, so callers must check for null; descriptor.PageNumber is not written back
        /// here.
        /// </summary>
        public static IEnumerable<SlApplicationVersion> Load(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationVersionCollection col = new ApplicationVersionCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// args go unchanged to the ApplicationVersionCollection constructor together with the
        /// converted filter; nothing here checks their count or types.
        /// </summary>
        public static IEnumerable<SlApplicationVersion> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ApplicationVersionCollection col = new ApplicationVersionCollection((ApplicationVersionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// Unlike Load, this copies the collection's PageNumber back into the descriptor after the
        /// call, even when loading fails, so a repeated call starts from the page the collection
        /// ended on.
        /// </summary>
        public static IEnumerable<SlApplicationVersion> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationVersionCollection col = new ApplicationVersionCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.NextPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }

        public static IEnumerable<SlApplicationVersion> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationVersionCollection col = new ApplicationVersionCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.PreviousPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// Same unfiltered load as the first Load, but returns col.ConvertToDataTable() and also
        /// copies PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationVersionCollection col = new ApplicationVersionCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return col.ConvertToDataTable();
            return null;
        }
        #endregion

        #region Private static methods

        /// <summary>
        /// Only these four settings flow from the descriptor to the collection; a filter reaches
        /// the collection solely through its constructor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ApplicationVersionCollection applicationVersions)
        {
            applicationVersions.OrderBy = descriptor.OrderBy;
            applicationVersions.OrderDirection = descriptor.OrderDirection;
            applicationVersions.PageNumber = descriptor.PageNumber;
            applicationVersions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each element is read as ApplicationVersion and added through an implicit conversion to
        /// SlApplicationVersion, in the collection's order; an empty collection gives an empty
        /// list, not null.
        /// </summary>
        internal static IEnumerable<SlApplicationVersion> FillList(ApplicationVersionCollection applicationVersions)
        {
            List<SlApplicationVersion> list = new List<SlApplicationVersion>();

            foreach (ApplicationVersion applicationVersion in applicationVersions)
                list.Add(applicationVersion);

            return list;
        }
        #endregion
    }
}
