/*
 * Exposes Comment records from the business layer to service callers, either as lists of SlComment
 * or as a DataTable. Every public method builds a fresh BLL.CommentCollection and copies sorting
 * and paging settings into it from the descriptor with SetLoadParameters. It then runs a load or a
 * page move and writes the row count back into the same descriptor. The paging and table calls
 * also write back the page number. No state lives in the class itself, so a caller pages by
 * passing the same descriptor back in, and a failed load gives null rather than an empty list.
 */
using System.Collections.Generic;
using System.Data;
using SPM = VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BLL = VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using SL = VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
    public class SlCommentCollection {

        #region Constants

        /// <summary>
        /// Sort key strings; SetLoadParameters passes descriptor.OrderBy through unchanged, so
        /// whatever the descriptor holds reaches the business collection as given.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_ENTITY_TYPE = "EntityType";
        public const string ORDER_BY_ENTITY_ID = "EntityId";
        public const string ORDER_BY_COMMENT_DATE = "CommentDate";

        #endregion

        #region Load methods

        /// <summary>
        /// Loads a collection of Comment entities based on specified collection descriptor.
        /// </summary>
        public static IEnumerable<SL.SlComment> Load(SlObjectCollectionDescriptor descriptor) {
            BLL.CommentCollection comments = new BLL.CommentCollection();

            // Settings must be copied before Load because the collection was just created and
            // holds none of its own. On failure RowCount is reset to 0, so a count from an earlier
            // call does not linger in the descriptor. PageNumber is not copied back here.
            SetLoadParameters(descriptor, comments);
            bool loaded = comments.Load();
            descriptor.RowCount = loaded ? comments.RowCount : 0;

            if (loaded) return (FillList(comments));
            else return null;
        }

        /// <summary>
        /// Loads a collection of Comment entities based on specified collection descriptor and filters.
        /// </summary>
        public static IEnumerable<SL.SlComment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args) {
            // The enum cast maps by numeric value, so the members of Filter here must stay in the
            // same order as BLL.CommentCollection.Filter; args are handed on unchanged.
            BLL.CommentCollection comments = new BLL.CommentCollection((BLL.CommentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, comments);
            bool loaded = comments.Load();
            descriptor.RowCount = loaded ? comments.RowCount : 0;

            if (loaded) return (FillList(comments));
            else return null;
        }

        /// <summary>
        /// Advances to the next page of a paginated collection of Comment entities.
        /// </summary>
        public static IEnumerable<SL.SlComment> NextPage(SlObjectCollectionDescriptor descriptor) {
            BLL.CommentCollection comments = new BLL.CommentCollection();

            SetLoadParameters(descriptor, comments);
            bool loaded = comments.NextPage(true);
            descriptor.RowCount = loaded ? comments.RowCount : 0;
            // PageNumber is copied back, even after a failed step, so the next call starts where
            // this one ended: if the collection moves from page 2 to 3, the descriptor now holds
            // 3.
            descriptor.PageNumber = comments.PageNumber;

            if (loaded) return (FillList(comments));
            else return null;
        }

        /// <summary>
        /// Returns to the previous page of a paginated collection of Comment entities.
        /// </summary>
        public static IEnumerable<SL.SlComment> PreviousPage(SlObjectCollectionDescriptor descriptor) {
            BLL.CommentCollection comments = new BLL.CommentCollection();

            SetLoadParameters(descriptor, comments);
            bool loaded = comments.PreviousPage(true);
            descriptor.RowCount = loaded ? comments.RowCount : 0;
            descriptor.PageNumber = comments.PageNumber;

            if (loaded) return (FillList(comments));
            else return null;
        }

        /// <summary>
        /// Returns collection view converted into DataTable.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
            BLL.CommentCollection comments = new BLL.CommentCollection();

            SetLoadParameters(descriptor, comments);
            // Uses Load rather than a page move, so the table holds the page the descriptor
            // already names.
            bool loaded = comments.Load();
            descriptor.RowCount = loaded ? comments.RowCount : 0;
            descriptor.PageNumber = comments.PageNumber;

            if (loaded) return (comments.ConvertToDataTable());
            else return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets parameters for the load operation based on service descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BLL.CommentCollection comments) {
            comments.OrderBy = descriptor.OrderBy;
            comments.OrderDirection = descriptor.OrderDirection;
            comments.PageNumber = descriptor.PageNumber;
            comments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills the array with every entity retrieved from collection loaded from database.
        /// </summary>
        internal static IEnumerable<SL.SlComment> FillList(BLL.CommentCollection comments) {
            List<SL.SlComment> sllist = new List<SL.SlComment>();

            // The list is built in full here rather than yielded lazily; an empty collection gives
            // an empty list, never null.
            foreach (VelneNix.Enterprise.BusinessLayer.Objects.Comment entity in comments) sllist.Add((SL.SlComment)entity);

            return sllist;
        }

        #endregion

        #region Types

        public enum Filter {
            All,
            ByEntityType,
            ByEntityTypeAndEntityId,
            ByUserId,
            ByPurchaseOrder
        }

        #endregion
    }
}
