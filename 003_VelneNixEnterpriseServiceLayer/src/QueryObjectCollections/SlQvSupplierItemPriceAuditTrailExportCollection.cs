/*
 * Exposes supplier item price audit-trail export rows to the service layer. Each call creates a
 * new business-layer collection and applies the descriptor's ordering and paging through
 * SetLoadParameters. It then loads or steps a page, writes RowCount back into the descriptor (plus
 * PageNumber for paging and DataTable export) and converts the rows. AddItems works in the
 * opposite direction, casting service-layer rows back into a business-layer collection.
 */
using System.Data;
using System.Collections.Generic;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

using VelneNix.Shared.ServiceLayer.Descriptors;

using CslaSyleDorBL = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvSupplierItemPriceAuditTrailExport;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvSupplierItemPriceAuditTrailExportCollection
    {
        /// <summary>
        /// The only member, BySearchParameters, has value 0; the filtered Load casts it by that
        /// value onto the business-layer filter enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Sort key for descriptor.OrderBy, passed unchanged to the collection's OrderBy.
        /// </summary>
        public const string ORDER_BY_ITEM_NAME = "Item_Name";

        /// <summary>
        /// Returns null and sets RowCount to 0 when the load fails. A successful load with no rows
        /// returns an empty list.
        /// </summary>
        public static IEnumerable<SlQvSupplierItemPriceAuditTrailExport> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierItemPriceAuditTrailExportCollection items = new QvSupplierItemPriceAuditTrailExportCollection();
            SetLoadParameters(descriptor, items);

            bool result = items.Load();

            descriptor.RowCount = result ? items.RowCount : 0;

            if (result) return FillList(items); else return null;
        }

        /// <summary>
        /// The converted filter and args go unchanged to the business-layer constructor. PageNumber
        /// is not written back after this load.
        /// </summary>
        public static IEnumerable<SlQvSupplierItemPriceAuditTrailExport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvSupplierItemPriceAuditTrailExportCollection items = new QvSupplierItemPriceAuditTrailExportCollection((QvSupplierItemPriceAuditTrailExportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);

            bool result = items.Load();

            descriptor.RowCount = result ? items.RowCount : 0;

            if (result) return FillList(items); else return null;
        }

        /// <summary>
        /// PageNumber is copied back even when the step fails, while RowCount drops to 0 in that
        /// case. Reusing the descriptor therefore continues from wherever the collection stopped.
        /// </summary>
        public static IEnumerable<SlQvSupplierItemPriceAuditTrailExport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierItemPriceAuditTrailExportCollection items = new QvSupplierItemPriceAuditTrailExportCollection();
            SetLoadParameters(descriptor, items);

            bool result = items.NextPage(true);

            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (result) return FillList(items); else return null;
        }

        /// <summary>
        /// Same rules as NextPage, stepping backwards.
        /// </summary>
        public static IEnumerable<SlQvSupplierItemPriceAuditTrailExport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierItemPriceAuditTrailExportCollection items = new QvSupplierItemPriceAuditTrailExportCollection();
            SetLoadParameters(descriptor, items);

            bool result = items.PreviousPage(true);

            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (result) return FillList(items); else return null;
        }

        /// <summary>
        /// Returns the loaded rows as a DataTable, or null on failure, after updating both RowCount
        /// and PageNumber.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvSupplierItemPriceAuditTrailExportCollection items = new QvSupplierItemPriceAuditTrailExportCollection();

            SetLoadParameters(descriptor, items);

            bool result = items.Load();

            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return result ? items.ConvertToDataTable() : null;
        }
        
        /// <summary>
        /// Casts each service-layer item to the business-layer type and appends it to
        /// itemCollection. With clear set, the existing contents are removed first; otherwise the
        /// new items follow them and duplicates are kept. A null items sequence makes the foreach
        /// throw NullReferenceException.
        /// </summary>
        internal static void AddItems(QvSupplierItemPriceAuditTrailExportCollection itemCollection, IEnumerable<SlQvSupplierItemPriceAuditTrailExport> items, bool clear)
        {
            if (itemCollection == null)
                itemCollection = new QvSupplierItemPriceAuditTrailExportCollection();

            if (clear)
                itemCollection.Clear();

            foreach (SlQvSupplierItemPriceAuditTrailExport item in items)
                itemCollection.Add((CslaSyleDorBL)item);
        }

        /// <summary>
        /// Needed before every load or page step, since each public method starts from a new
        /// collection.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvSupplierItemPriceAuditTrailExportCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a complete List by casting every row, so the result does not depend on later
        /// changes to the collection.
        /// </summary>
        internal static IEnumerable<SlQvSupplierItemPriceAuditTrailExport> FillList(QvSupplierItemPriceAuditTrailExportCollection items)
        {
            List<SlQvSupplierItemPriceAuditTrailExport> list = new List<SlQvSupplierItemPriceAuditTrailExport>();

            foreach (CslaSyleDorBL item in items)
                list.Add((SlQvSupplierItemPriceAuditTrailExport)item);

            return list;
        }
    }
}
