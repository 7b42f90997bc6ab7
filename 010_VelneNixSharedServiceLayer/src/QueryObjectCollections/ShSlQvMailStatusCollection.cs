/*
 * Loads mail-status rows for service-layer callers and returns them as ShSlQvMailStatus wrappers.
 * Each public method creates a new business collection from the connection string, copies ordering
 * and paging from the descriptor onto it with SetLoadParameters, and runs the query. It then
 * writes the row count back into the descriptor, plus the page number for paging and table export.
 * No state is kept between calls, so the descriptor carries the current page from one call to the
 * next and must be passed back each time. A failed load yields null, not an empty result.
 */
namespace VelneNix.Shared.ServiceLayer.QueryObjectCollections
{
    using System.Collections.Generic;
    using System.Data;
    using Base;
    using VelneNix.Shared.ServiceLayer.QueryObjects;

    public class ShSlQvMailStatusCollection
    {
        #region methods

        /// <summary>
        /// Converted to the business collection's Filter enum by numeric value, so
        /// ByUniqueIdentifier 0 and TestByUniqueIdentifier 1 must keep the same order as that enum.
        /// </summary>
        public enum Filter
        {
            ByUniqueIdentifier,

            TestByUniqueIdentifier,
        }

        public static IEnumerable<VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus> Load(string connectionString, Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection = new VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString);
            SetLoadParameters(descriptor, itemCollection);
            // Load returns false on failure. RowCount is then forced to 0, and the method returns
            // null instead of a list.
            bool result = ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).Load();
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).RowCount = (result ? ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).RowCount : 0);
            return (result ? FillList(itemCollection) : null);
        }

        public static IEnumerable<VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus> Load(string connectionString, Descriptors.SlObjectCollectionDescriptor descriptor, ShSlQvMailStatusCollection.Filter filter, params object[] args)
        {
            // args are passed on unchanged, together with the filter translated by its numeric
            // value.
            VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection = new VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString, (VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itemCollection);
            bool result = ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).Load();
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).RowCount = (result ? ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).RowCount : 0);
            return (result ? FillList(itemCollection) : null);
        }

        public static IEnumerable<VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus> NextPage(string connectionString, Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection = new VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString);
            SetLoadParameters(descriptor, itemCollection);
            // The page number is copied back to the descriptor whether or not this call succeeds,
            // while RowCount drops to 0 on failure. After a failure, the descriptor therefore
            // holds whatever page the collection ended on.
            bool result = ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).NextPage(true);
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).RowCount = (result ? ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).RowCount : 0);
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).PageNumber = ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).PageNumber;
            return (result ? FillList(itemCollection) : null);
        }

        public static IEnumerable<VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus> PreviousPage(string connectionString, Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection = new VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString);
            SetLoadParameters(descriptor, itemCollection);
            // Mirrors NextPage in the other direction, with the same write-back of row count and
            // page number to the descriptor.
            bool result = ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).PreviousPage(true);
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).RowCount = (result ? ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).RowCount : 0);
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).PageNumber = ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).PageNumber;
            return (result ? FillList(itemCollection) : null);
        }

        public static DataTable GetAsDataTable(string connectionString, Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection = new VelneNix.Shared.WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString);
            SetLoadParameters(descriptor, itemCollection);
            // Runs the same load as Load but also copies the page number back. It returns a
            // DataTable built by the collection instead of wrapper objects, and null on failure.
            bool result = ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).Load();
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).RowCount = (result ? ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).RowCount : 0);
            ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).PageNumber = ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).PageNumber;
            return (result ? ((BusinessLayer.Entities.Base.DynamicPersistentEntityCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).ConvertToDataTable() : null);
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Clears the collection first when clear is true, then appends every item; items must not
        /// be null, since it is enumerated directly. Each wrapper handed to Add reaches the
        /// collection as its business object through the implicit conversion, so the collection
        /// holds the same objects the wrappers hold.
        /// </summary>
        internal static void AddItems(string connectionString, WebCommon.QueryObjectCollections.ShQvMailStatusCollection itemCollection, IEnumerable<ShSlQvMailStatus> items, bool clear)
        {
            if ((itemCollection == null))
            {
                itemCollection = new WebCommon.QueryObjectCollections.ShQvMailStatusCollection(connectionString);
            }
            if (clear)
            {
                ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).Clear();
            }
            foreach (VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus item in items)
            {
                ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(itemCollection)).Add(item);
            }
        }

        /// <summary>
        /// Must run before the query call, so that the load uses the descriptor's order column,
        /// direction, page number and page size. The descriptor is only read here.
        /// </summary>
        private static void SetLoadParameters(Descriptors.SlObjectCollectionDescriptor descriptor, WebCommon.QueryObjectCollections.ShQvMailStatusCollection items)
        {
            ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(items)).OrderBy = ((Descriptors.SlObjectCollectionDescriptor)(descriptor)).OrderBy;
            ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(items)).OrderDirection = descriptor.OrderDirection;
            ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(items)).PageNumber = descriptor.PageNumber;
            ((BusinessLayer.DAL.Base.DynamicDbObjectCollection<BusinessLayer.QueryObjects.ShQvMailStatus>)(items)).RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies the loaded rows into a new list, wrapping each business row through the implicit
        /// conversion. The returned list is fixed at this point and can be enumerated repeatedly
        /// without touching the collection again.
        /// </summary>
        internal static IEnumerable<VelneNix.Shared.ServiceLayer.QueryObjects.ShSlQvMailStatus> FillList(WebCommon.QueryObjectCollections.ShQvMailStatusCollection items)
        {
            List<ShSlQvMailStatus> list = new List<ShSlQvMailStatus>();
            foreach (BusinessLayer.QueryObjects.ShQvMailStatus item in items)
            {
                list.Add(item);
            }

            return list;
        }

        #endregion
    }
}
