/*
 * Presents attribute relations to the service layer through static calls over the business-layer
 * ShAttributeRelationCollection. A call constructs a collection, optionally with a filter and its
 * arguments, applies the descriptor's ordering and paging, loads or steps one page, and reports
 * RowCount and, for paging and DataTable calls, PageNumber back into the descriptor. No collection
 * survives between calls, so paging state lives entirely in the descriptor the caller keeps.
 * Loaded rows come back as a list of ShSlAttributeRelation or a DataTable, and null means the load
 * failed.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections
{
    /// <summary>
    /// Holds only static members; the descriptor passed in is the only state carried between calls.
    /// </summary>
    public class ShSlAttributeRelationCollection
    {
        /// <summary>
        /// Cast by value to ShAttributeRelationCollection.Filter, so adding or reordering members
        /// needs the same change there.
        /// </summary>
        public enum Filter
        {
            All,
            ByChildAttributeDefinition,
            ByRelationType
        }

        /// <summary>
        /// RowCount on the descriptor is overwritten with the loaded total, or with 0 when Load
        /// fails, in which case null is returned.
        /// </summary>
        public static IEnumerable<ShSlAttributeRelation> Load(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeRelationCollection ShAttributeRelationCollection = new ShAttributeRelationCollection();
            SetLoadParameters(descriptor, ShAttributeRelationCollection);

            bool loaded = ShAttributeRelationCollection.Load();

            descriptor.RowCount = loaded ? ShAttributeRelationCollection.RowCount : 0;
            return loaded ? FillList(ShAttributeRelationCollection) : null;
        }

        /// <summary>
        /// The params array reaches the business collection unchanged; an empty array is passed
        /// when the caller supplies no arguments.
        /// </summary>
        public static IEnumerable<ShSlAttributeRelation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ShAttributeRelationCollection ShAttributeRelationCollection = new ShAttributeRelationCollection((ShAttributeRelationCollection.Filter)filter, args);
            SetLoadParameters(descriptor, ShAttributeRelationCollection);

            bool loaded = ShAttributeRelationCollection.Load();

            descriptor.RowCount = loaded ? ShAttributeRelationCollection.RowCount : 0;
            return loaded ? FillList(ShAttributeRelationCollection) : null;
        }

        /// <summary>
        /// Moves forward from descriptor.PageNumber and writes the new page number back even on
        /// failure, so repeated calls continue from where the last one stopped.
        /// </summary>
        public static IEnumerable<ShSlAttributeRelation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeRelationCollection collection = new ShAttributeRelationCollection();
            SetLoadParameters(descriptor, collection);

            bool loaded = collection.NextPage(true);

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return loaded ? FillList(collection) : null;
        }

        /// <summary>
        /// Mirror of NextPage stepping backward; RowCount and PageNumber are updated the same way.
        /// </summary>
        public static IEnumerable<ShSlAttributeRelation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeRelationCollection collection = new ShAttributeRelationCollection();
            SetLoadParameters(descriptor, collection);

            bool loaded = collection.PreviousPage(true);

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return loaded ? FillList(collection) : null;
        }

        /// <summary>
        /// Unfiltered load returned as a DataTable, with RowCount and PageNumber reported like the
        /// paging calls.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ShAttributeRelationCollection shAttributeRelationCollection = new ShAttributeRelationCollection();
            SetLoadParameters(descriptor, shAttributeRelationCollection);

            bool loaded = shAttributeRelationCollection.Load();

            descriptor.RowCount = loaded ? shAttributeRelationCollection.RowCount : 0;
            descriptor.PageNumber = shAttributeRelationCollection.PageNumber;
            return loaded ? shAttributeRelationCollection.ConvertToDataTable() : null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShAttributeRelationCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each ShAttributeRelation is added to a list of ShSlAttributeRelation, which requires
        /// inheritance or an implicit conversion between them; order follows the collection's
        /// enumeration.
        /// </summary>
        internal static IEnumerable<ShSlAttributeRelation> FillList(ShAttributeRelationCollection collection)
        {
            List<ShSlAttributeRelation> list = new List<ShSlAttributeRelation>();

            foreach (ShAttributeRelation shAttributeRelation in collection)
            {
                list.Add(shAttributeRelation);
            }
            return list;
        }
    }
}
