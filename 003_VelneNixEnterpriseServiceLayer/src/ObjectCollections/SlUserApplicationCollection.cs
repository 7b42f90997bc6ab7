/*
 * Adapts the business-layer ApplicationCollection, whose entries are read as UserApplication, into
 * lists of SlUserApplication for the service layer. Every call builds its own collection and
 * copies ordering and paging from the descriptor through SetLoadParameters before loading or
 * moving a page. As a result, the paging position lives only in the descriptor. Results come back
 * as a list via FillList or as a DataTable, and null signals a failed load. AddApplications works
 * the other way, adding service objects into a business collection.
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
    public static class SlUserApplicationCollection
    {
        #region Subclasses
        /// <summary>
        /// Cast by number to ApplicationCollection.Filter, so All, AllActive and ByUser must sit at
        /// the same positions as in that enum.
        /// </summary>
        public enum Filter { All, AllActive, ByUser }
        #endregion

        #region Constants
        /// <summary>
        /// The only ordering key defined here; any other OrderBy string still passes through
        /// SetLoadParameters unchanged.
        /// </summary>
        public const string ORDER_BY_USERID = "userId";
        #endregion

        #region Public static methods
        public static IEnumerable<SlUserApplication> Load(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationCollection col = new ApplicationCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// args go to the ApplicationCollection constructor with the converted filter. For example,
        /// ByUser is the third member, value 2, so it selects whichever
        /// ApplicationCollection.Filter member has value 2.
        /// </summary>
        public static IEnumerable<SlUserApplication> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ApplicationCollection col = new ApplicationCollection((ApplicationCollection.Filter)filter, args);
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// Writes the collection's PageNumber back even on failure, and RowCount drops to 0 in that
        /// case.
        /// </summary>
        public static IEnumerable<SlUserApplication> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationCollection col = new ApplicationCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.NextPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }

        public static IEnumerable<SlUserApplication> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationCollection col = new ApplicationCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.PreviousPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ApplicationCollection col = new ApplicationCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return col.ConvertToDataTable();
            return null;
        }
        #endregion

        #region Internal static methods
        /// <summary>
        /// Appends to the given collection, or empties it first when clear is true. Each
        /// SlUserApplication goes to Add through a conversion to the collection's element type, and
        /// applications must not be null.
        /// </summary>
        internal static void AddApplications(ApplicationCollection applicationCollection, IEnumerable<SlUserApplication> applications, bool clear)
        {
            if (applicationCollection == null) applicationCollection = new ApplicationCollection();
            if (clear) applicationCollection.Clear();
            foreach (SlUserApplication application in applications)
                applicationCollection.Add(application);
        }
        #endregion

        #region Private static methods
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ApplicationCollection apps)
        {
            apps.OrderBy = descriptor.OrderBy;
            apps.OrderDirection = descriptor.OrderDirection;
            apps.PageNumber = descriptor.PageNumber;
            apps.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// The foreach casts each element to UserApplication and then adds it through an implicit
        /// conversion to SlUserApplication. An empty collection returns an empty list rather than
        /// null.
        /// </summary>
        internal static IEnumerable<SlUserApplication> FillList(ApplicationCollection apps)
        {
            List<SlUserApplication> list = new List<SlUserApplication>();

            foreach (UserApplication app in apps)
                list.Add(app);

            return list;
        }
        #endregion
    }
}
