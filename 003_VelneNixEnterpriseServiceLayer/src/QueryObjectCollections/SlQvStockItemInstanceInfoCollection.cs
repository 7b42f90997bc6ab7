/*
 * Exposes stock item instance queries in two forms: a search over searchString, onlyValid and
 * userId, and a filtered load that takes a Filter value with free-form arguments. Every method
 * creates a fresh QvStockItemInstanceInfoCollection and copies the descriptor's sort and paging
 * settings onto it via SetLoadParameters. It then runs one load, page move or DataTable
 * conversion. RowCount is written back to the descriptor, and PageNumber too after paging and
 * DataTable calls. Nothing is cached, so a caller pages by reusing the updated descriptor with the
 * same search arguments.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Web.Security;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvStockItemInstanceInfoCollection
    {
        #region Enumerations
        /// <summary>
        /// Cast by numeric value to QvStockItemInstanceInfoCollection.Filter in the filtered Load,
        /// so the numbering must match that enum; the args each member expects are defined there,
        /// not here.
        /// </summary>
        public enum Filter
        {
            ByEquipmentSearchParameters = 0,
            BySearchParameters = 1,
            ByIdCollection = 2,
            ByUser = 3,
            ByDepartment = 4,
            ByItemLocationAccountAndOrder = 5
        }
        #endregion

        #region Constants grouped by property
        #region Order Bys
        /// <summary>
        /// These values are meant for descriptor.OrderBy and are passed on without validation.
        /// </summary>
        public const string ORDER_BY_ID = "ItemInstanceInfoId";
        public const string ORDER_BY_CODE = "Code";
        public const string ORDER_BY_ITEM_NAME = "Item_Name";
        public const string ORDER_BY_ITEM_DESCRIPTION = "Item_Description";
        public const string ORDER_BY_MAKER = "itemMake";
        public const string ORDER_BY_IDENTIFIER = "identifier";
        public const string ORDER_BY_SERVICE_DATE = "serviceDate";
        public const string ORDER_BY_EXPIRATION_DATE = "expirationDate";
        public const string ORDER_BY_ITEM_ACCOUNT_NAME = "itemAccountName";
        public const string ORDER_BY_LOCATION_NAME = "locationName";
        public const string ORDER_BY_UNIT_OF_MEASURE = "UnitOfMeasure";
        public const string ORDER_BY_OPERATOR = "OperatorUserFullName";
        /// <summary>
        /// An expression rather than a column name: it sorts by UserFullName and falls back to
        /// Department_Name where that is null. Rows owned by a user and rows assigned to a
        /// department therefore share one ordering.
        /// </summary>
        public const string ORDER_BY_OWNED_BY_ASSIGNED_TO = "ISNULL(UserFullName,Department_Name)";
        #endregion
        #endregion

        #region Static methods
        #region Entirely load methods
        /// <summary>
        /// The search arguments go to the constructor and are not kept. NextPage and PreviousPage
        /// must be called with the same three values so that their pages come from the same result
        /// set.
        /// </summary>
        public static IEnumerable<SlQvStockItemInstanceInfo> Load(SlObjectCollectionDescriptor descriptor, string searchString, bool onlyValid, int userId)
        {
            QvStockItemInstanceInfoCollection instances = new QvStockItemInstanceInfoCollection(searchString, onlyValid, userId);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();
            descriptor.RowCount = (loaded ? instances.RowCount : 0);

            if (loaded)
                return FillList(instances);
            return null;
        }

        /// <summary>
        /// The only entry point for the Filter variants; no paging overload takes a filter. To page
        /// through filtered results, call this again with a different PageNumber in the descriptor.
        /// </summary>
        public static IEnumerable<SlQvStockItemInstanceInfo> Load(SlObjectCollectionDescriptor descriptor, SlQvStockItemInstanceInfoCollection.Filter filter, params object[] args)
        {
            QvStockItemInstanceInfoCollection instances = new QvStockItemInstanceInfoCollection((QvStockItemInstanceInfoCollection.Filter)filter, args);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();
            // Zero on failure; PageNumber is left as the caller set it.
            descriptor.RowCount = (loaded ? instances.RowCount : 0);

            if (loaded)
                return FillList(instances);
            return null;
        }

        public static IEnumerable<SlQvStockItemInstanceInfo> NextPage(SlObjectCollectionDescriptor descriptor, string searchString, bool onlyValid, int userId)
        {
            QvStockItemInstanceInfoCollection instances = new QvStockItemInstanceInfoCollection(searchString, onlyValid, userId);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.NextPage(true);
            descriptor.RowCount = (loaded ? instances.RowCount : 0);
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return FillList(instances);
            return null;
        }

        public static IEnumerable<SlQvStockItemInstanceInfo> PreviousPage(SlObjectCollectionDescriptor descriptor, string searchString, bool onlyValid, int userId)
        {
            QvStockItemInstanceInfoCollection instances = new QvStockItemInstanceInfoCollection(searchString, onlyValid, userId);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.PreviousPage(true);
            descriptor.RowCount = (loaded ? instances.RowCount : 0);
            // Copied back so the descriptor holds the page the collection ended on, which the next
            // paging call starts from.
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return FillList(instances);
            return null;
        }

        /// <summary>
        /// Runs the same search as the first Load but returns the collection's DataTable
        /// conversion. On failure RowCount becomes 0 and the method returns null.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, string searchString, bool onlyValid, int userId)
        {
            QvStockItemInstanceInfoCollection instances = new QvStockItemInstanceInfoCollection(searchString, onlyValid, userId);

            SetLoadParameters(descriptor, instances);

            bool loaded = instances.Load();
            descriptor.RowCount = (loaded ? instances.RowCount : 0);
            descriptor.PageNumber = instances.PageNumber;

            if (loaded)
                return instances.ConvertToDataTable();
            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockItemInstanceInfoCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        #region Services to DataAccess
        /// <summary>
        /// Builds a new list by adding each loaded instance, which only compiles because
        /// QvStockItemInstanceInfo is assignable to SlQvStockItemInstanceInfo. A successful load
        /// with no rows gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvStockItemInstanceInfo> FillList(QvStockItemInstanceInfoCollection instances)
        {
            List<SlQvStockItemInstanceInfo> instancesServices = new List<SlQvStockItemInstanceInfo>();
            foreach (QvStockItemInstanceInfo instance in instances)
                instancesServices.Add(instance);
            return instancesServices;
        }
        #endregion
        #endregion
    }
}
