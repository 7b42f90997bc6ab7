namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="AssetItemDistribution"/> objects.
    /// </summary>
    public class AssetItemDistributionCollection : PersistentEntityCollection<AssetItemDistribution>
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="AssetItemDistributionCollection"/> that loads all items.
        /// </summary>
        public AssetItemDistributionCollection() : base()
        {
            // Sets All so that the parameterless constructor loads everything.
            this.LoadMethod = nameof(Filter.All);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="AssetItemDistributionCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public AssetItemDistributionCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's member name. ByAssetItem and ByItem send the same
            // parameter name, so only this name tells them apart.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.ByAssetItem:
                    this.LoadMethod = nameof(Filter.ByAssetItem);
                    break;

                case Filter.ByInstance:
                    this.LoadMethod = nameof(Filter.ByInstance);
                    break;

                case Filter.ByItem:
                    this.LoadMethod = nameof(Filter.ByItem);
                    break;

                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = nameof(Filter.ByPurchaseOrderItem);
                    break;

                // Reached only by an undefined cast value, which falls back to All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetItemDistributionCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodParams">If Params but needed on the load method.</param>
        protected AssetItemDistributionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetItemDistributionCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodName">Name of the DAO method.</param>
        /// <param name="methodParams">If search parameters are needed on the load method.</param>
        protected AssetItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before the count checks, so a filter that needs an id does
        /// not throw when none is given.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All are ignored, and an empty array is returned.
                case Filter.All:
                {
                    break;
                }

                // One argument, sent under the name "ItemId".
                case Filter.ByAssetItem:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ITEM_ID, args[0]));
                    break;
                }

                // One argument, sent under the name "StockItemInstanceInfoId".
                case Filter.ByInstance:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INSTANCE_ID, args[0]));
                    break;
                }

                // One argument, also sent under "ItemId", the same name that ByAssetItem uses.
                case Filter.ByItem:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                    break;
                }

                // One argument, the purchase order item id.
                case Filter.ByPurchaseOrderItem:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASEORDERITEM_ID, args[0]));
                    break;
                }
            }

            return methodParams.ToArray();
        }

        /// <summary>
        /// Enumerates determine what method will be called when loading the collection
        /// </summary>
        public enum Filter
        {
            All,
            ByAssetItem,
            ByInstance,
            ByItem,
            ByPurchaseOrderItem
        }

        // ReSharper disable once InconsistentNaming
        internal struct SearchArgs
        {
            /// <summary>
            /// ASSET_ITEM_ID and ITEM_ID share the value "ItemId". Changing one of them alters only
            /// the filter that uses it.
            /// </summary>
            public const string ASSET_ITEM_ID = "ItemId";
            public const string INSTANCE_ID = "StockItemInstanceInfoId";
            public const string ITEM_ID = "ItemId";
            public const string PURCHASEORDERITEM_ID = "PurchaseOrderItemId";
        }
    }
}
