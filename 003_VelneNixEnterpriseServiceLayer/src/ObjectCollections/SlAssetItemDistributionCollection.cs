/*
 * Loads asset item distributions through the business-layer AssetItemDistributionCollection and
 * returns them either as service-layer SlAssetItemDistribution objects or as a DataTable. Every
 * public loader builds a new business collection and copies sort and paging settings from the
 * descriptor onto it with SetLoadParameters. It then runs Load, NextPage or PreviousPage and
 * writes the row count, and for paging and DataTable calls the page number, back into the
 * descriptor. The descriptor is the only state kept between calls, so paging works by passing the
 * same descriptor again. AddItems goes the other way, copying service objects into a business
 * collection.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlAssetItemDistributionCollection
    {
        /// <summary>
        /// Sort keys meant for the descriptor's OrderBy. SetLoadParameters hands that text to the
        /// business collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "aid.id";
        public const string ORDER_BY_LOCATIONSECTIONNAME = "ls.name";
        public const string ORDER_BY_QUANTITY = "aid.quantity";

        /// <summary>
        /// Cast by its underlying number to AssetItemDistributionCollection.Filter, so the member
        /// order must line up with that enum. ByInstance is 2 here, so it selects whichever member
        /// has the value 2 there.
        /// </summary>
        public enum Filter
        {
            All,
            ByAssetItem,
            ByInstance,
            ByItem,
            ByPurchaseOrderItem
        }

        public static IEnumerable<SlAssetItemDistribution> Load(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            AssetItemDistributionCollection collection = new AssetItemDistributionCollection();
            // Settings go on after construction, so the filter given to the constructor is not
            // overwritten by them.
            SetLoadParameters(descriptor, collection);

            // Load info
            var successfull = collection.Load();

            // Return list
            descriptor.RowCount = successfull ? collection.RowCount : 0;
            // A failed load returns null, not an empty list, and the descriptor's row count has
            // already been set to 0. Check for null before enumerating.
            if (successfull) return FillList(collection); else return null;
        }

        /// <summary>
        /// args go straight to the business collection along with the chosen filter. What each
        /// filter expects in them is decided there.
        /// </summary>
        public static IEnumerable<SlAssetItemDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            //Init parameters
            AssetItemDistributionCollection collection = new AssetItemDistributionCollection((AssetItemDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            // Load info
            var successfull = collection.Load();

            // Return list
            descriptor.RowCount = successfull ? collection.RowCount : 0;
            if (successfull) return FillList(collection); else return null;
        }

        /// <summary>
        /// The descriptor's PageNumber is the starting page. Afterwards the collection's page
        /// number is written back, so a repeat call with the same descriptor starts from the page
        /// this call reached.
        /// </summary>
        public static IEnumerable<SlAssetItemDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            AssetItemDistributionCollection collection = new AssetItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            // Load info
            var successfull = collection.NextPage(true);

            // Return list
            descriptor.RowCount = successfull ? collection.RowCount : 0;
            // Written back even when the move fails, while the returned list is then null.
            descriptor.PageNumber = collection.PageNumber;
            if (successfull) return FillList(collection); else return null;
        }

        public static IEnumerable<SlAssetItemDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            AssetItemDistributionCollection collection = new AssetItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            // Load info
            var successfull = collection.PreviousPage(true);

            // Return list
            descriptor.RowCount = successfull ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            if (successfull) return FillList(collection); else return null;
        }

        /// <summary>
        /// Runs the same load as the parameterless Load but also writes the page number back. It
        /// returns the business collection's own DataTable conversion instead of service objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            //Init parameters
            AssetItemDistributionCollection collection = new AssetItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            // Load info
            var successfull = collection.Load();

            // Return list
            descriptor.RowCount = successfull ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            if (successfull) return collection.ConvertToDataTable(); else return null;
        }

        /// <summary>
        /// With clear false the items are appended to the current contents. With clear true the
        /// existing entries are removed first. An empty items sequence changes nothing beyond that
        /// optional clear.
        /// </summary>
        public static void AddItems(AssetItemDistributionCollection itemsCollection, IEnumerable<SlAssetItemDistribution> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new AssetItemDistributionCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (SlAssetItemDistribution distribution in items)
            {
                itemsCollection.Add(distribution);
            }
        }

        /// <summary>
        /// Builds a new list on each call, converting every business object to
        /// SlAssetItemDistribution by the assignment. An empty collection therefore gives an empty
        /// list, not null.
        /// </summary>
        public static IEnumerable<SlAssetItemDistribution> FillList(AssetItemDistributionCollection collection)
        {
            List<SlAssetItemDistribution> list = new List<SlAssetItemDistribution>();
            foreach (BusinessLayer.Objects.AssetItemDistribution assetItemDistribution in collection)
            {
                SlAssetItemDistribution distribution = assetItemDistribution;
                list.Add(distribution);
            }
            return list;
        }


        /// <summary>
        /// Copies only sort and paging settings. The filter and its arguments reach the collection
        /// through its constructor instead.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, AssetItemDistributionCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
