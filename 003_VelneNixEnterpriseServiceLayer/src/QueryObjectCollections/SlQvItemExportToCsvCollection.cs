/*
 * Serves the CSV item export query to service callers. Each static method builds a new
 * business-layer QvItemExportToCsvCollection, copies sort and paging settings from the caller's
 * SlObjectCollectionDescriptor into it, then runs a load or a page move. The outcome is written
 * back into that same descriptor. Nothing is kept between calls, so paging only continues if the
 * caller passes back the descriptor as the previous call left it. Results come back as a list of
 * service-layer objects, or as null when the load reports failure.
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

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvItemExportToCsvCollection
    {
        #region Enumerations
        /// <summary>
        /// Cast by numeric value to the business-layer filter enum, so each member must keep the
        /// same number as its counterpart there.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0
        }
        #endregion

        #region Constants grouped by property
        #region Order Bys
        /// <summary>
        /// Sort key meant for descriptor.OrderBy, which SetLoadParameters copies onto the
        /// collection unchanged.
        /// </summary>
        public const string ORDER_BY_ITEM_NAME = "Item_Name";
        #endregion
        #endregion

        #region Static methods

        #region Entirely load methods
        public static IEnumerable<SlQvItemExportToCsv> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportToCsvCollection Items = new QvItemExportToCsvCollection();
            SetLoadParameters(descriptor, Items);
            
            bool loaded = Items.Load();
            // RowCount is set to 0 on failure, so the descriptor never keeps a count from an
            // earlier call; PageNumber is left as the caller set it.
            descriptor.RowCount = (loaded ? Items.RowCount : 0);

            if (loaded) return FillList(Items);
            return null;
        }

        public static IEnumerable<SlQvItemExportToCsv> Load(SlObjectCollectionDescriptor descriptor, SlQvItemExportToCsvCollection.Filter filter, params object[] args)
        {
            // args are passed through untouched; what they must contain depends on the chosen
            // filter.
            QvItemExportToCsvCollection Items = new QvItemExportToCsvCollection((QvItemExportToCsvCollection.Filter)filter, args);
            SetLoadParameters(descriptor, Items);

            bool loaded = Items.Load();
            descriptor.RowCount = (loaded ? Items.RowCount : 0);
            
            if (loaded) return FillList(Items);
            return null;
        }

        public static IEnumerable<SlQvItemExportToCsv> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportToCsvCollection Items = new QvItemExportToCsvCollection();
            SetLoadParameters(descriptor, Items);

            bool loaded = Items.NextPage(true);
            descriptor.RowCount = (loaded ? Items.RowCount : 0);
            // Unlike Load, the paging methods copy the collection's resulting PageNumber back, so
            // the next call moves on from the page reached here.
            descriptor.PageNumber = Items.PageNumber;

            if (loaded) return FillList(Items);
            return null;
        }

        public static IEnumerable<SlQvItemExportToCsv> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportToCsvCollection Items = new QvItemExportToCsvCollection();
            SetLoadParameters(descriptor, Items);

            bool loaded = Items.PreviousPage(true);
            descriptor.RowCount = (loaded ? Items.RowCount : 0);
            descriptor.PageNumber = Items.PageNumber;
            
            if (loaded) return FillList(Items);
            return null;
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because it supplies the order and the
        /// page window the collection works with.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvItemExportToCsvCollection Items)
        {
            Items.OrderBy = descriptor.OrderBy;
            Items.OrderDirection = descriptor.OrderDirection;
            Items.PageNumber = descriptor.PageNumber;
            Items.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        #region Services to DataAccess
        /// <summary>
        /// Copies every loaded row into a new list. The Add only compiles because each
        /// QvItemExportToCsv is assignable to SlQvItemExportToCsv. A successful load with no rows
        /// yields an empty list, not null.
        /// </summary>
        internal static IEnumerable<SlQvItemExportToCsv> FillList(QvItemExportToCsvCollection Items)
        {
            List<SlQvItemExportToCsv> items = new List<SlQvItemExportToCsv>();
            foreach (QvItemExportToCsv item in Items)
            {
                items.Add(item);
            }
            return items;
        }
        #endregion

        #endregion
    }
}
