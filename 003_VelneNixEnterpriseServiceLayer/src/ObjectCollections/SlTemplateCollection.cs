/*
 * Converts Template records from the business layer into SlTemplate lists or a DataTable for
 * service callers. The class is static and keeps nothing between calls. Every method creates a
 * TemplateCollection, applies the descriptor's sort and paging settings, runs Load, NextPage or
 * PreviousPage, and reports RowCount back into the descriptor. NextPage, PreviousPage and
 * GetAsDataTable also write PageNumber back, so a caller walking through pages keeps reusing one
 * descriptor. FillList is internal, which lets other code in the assembly convert a collection it
 * already holds.
 */
using System.Collections.Generic;
using System.Data;
using SPM = VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BLL = VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using SL = VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
    public static class SlTemplateCollection {

        #region Constants

        /// <summary>
        /// Sort keys offered to callers; nothing in this class maps or validates them, since
        /// SetLoadParameters forwards OrderBy as is.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_IS_ACTIVE = "isActive";

        #endregion

        #region Load methods

        /// <summary>
        /// Loads a collection of Template entities based on specified collection descriptor.
        /// </summary>
        public static IEnumerable<SL.SlTemplate> Load(SlObjectCollectionDescriptor descriptor) {
            BLL.TemplateCollection collection = new BLL.TemplateCollection();

            SetLoadParameters(descriptor, collection);
            bool loaded = collection.Load();
            // RowCount is zeroed on failure instead of keeping whatever the caller left there; the
            // descriptor's PageNumber stays as the caller set it.
            descriptor.RowCount = loaded ? collection.RowCount : 0;

            if (loaded) return (FillList(collection));
            else return null;
        }

        /// <summary>
        /// Loads a collection of Template entities based on specified collection descriptor and filters.
        /// </summary>
        public static IEnumerable<SL.SlTemplate> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args) {
            // Filter is cast by numeric value, so its five members must keep the same order as
            // BLL.TemplateCollection.Filter.
            BLL.TemplateCollection collection = new BLL.TemplateCollection((BLL.TemplateCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);
            bool loaded = collection.Load();
            descriptor.RowCount = loaded ? collection.RowCount : 0;

            if (loaded) return (FillList(collection));
            else return null;
        }

        /// <summary>
        /// Advances to the next page of a paginated collection of Template entities.
        /// </summary>
        public static IEnumerable<SL.SlTemplate> NextPage(SlObjectCollectionDescriptor descriptor) {
            BLL.TemplateCollection collection = new BLL.TemplateCollection();

            SetLoadParameters(descriptor, collection);
            // The step starts from the page number just copied in, and whatever page the
            // collection reports afterwards is stored in the descriptor below.
            bool loaded = collection.NextPage(true);
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (loaded) return (FillList(collection));
            else return null;
        }

        /// <summary>
        /// Returns to the previous page of a paginated collection of Template entities.
        /// </summary>
        public static IEnumerable<SL.SlTemplate> PreviousPage(SlObjectCollectionDescriptor descriptor) {
            BLL.TemplateCollection collection = new BLL.TemplateCollection();

            SetLoadParameters(descriptor, collection);
            // Mirrors NextPage in reverse; PageNumber is copied back whether or not the step
            // succeeded.
            bool loaded = collection.PreviousPage(true);
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (loaded) return (FillList(collection));
            else return null;
        }

        /// <summary>
        /// Returns collection view converted into DataTable.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
            BLL.TemplateCollection collection = new BLL.TemplateCollection();

            SetLoadParameters(descriptor, collection);
            bool loaded = collection.Load();
            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            // ConvertToDataTable is reached only after a successful Load; otherwise null is
            // returned, as with the list methods.
            if (loaded) return (collection.ConvertToDataTable());
            else return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets parameters for the load operation based on service descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BLL.TemplateCollection collection) {
            // Must run before any load or page call, because each collection here is freshly
            // constructed with no settings of its own.
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills the array with every entity retrieved from collection loaded from database.
        /// </summary>
        internal static IEnumerable<SL.SlTemplate> FillList(BLL.TemplateCollection collection) {
            List<SL.SlTemplate> sllist = new List<SL.SlTemplate>();

            // Builds a complete List by explicit cast of each Template; an empty collection gives
            // an empty list, never null.
            foreach (VelneNix.Enterprise.BusinessLayer.Objects.Template entity in collection) sllist.Add((SL.SlTemplate)entity);

            return sllist;
        }

        #endregion

        #region Types

        public enum Filter {
            All,
            AllValid,
            HierarchyFromSupplierItem,
            ByContainerType,
            HierarchyFromItem
        }

        #endregion
    }
}
