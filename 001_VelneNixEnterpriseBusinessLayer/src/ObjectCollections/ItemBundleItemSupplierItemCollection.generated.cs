using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A generic collection of ItemBundleItemSupplierItem objects.
    /// </summary>
    public class ItemBundleItemSupplierItemCollection : PersistentEntityCollection<ItemBundleItemSupplierItem>
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ItemBundleItemSupplierItemCollection() : base()
        {
            // Set explicitly so the unfiltered collection loads through "All".
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Define a filter for the resulting collection
        /// </summary>
        /// <param name="filter">The valid filter</param>
        public ItemBundleItemSupplierItemCollection(Filter filter, params object[] args) 
            :base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.ByItem:
                    this.LoadMethod = "ByItem";
                    break;

                case Filter.BySupplierItem:
                    this.LoadMethod = "BySupplierItem";
                    break;
                case Filter.ByItemBundle:
                    this.LoadMethod = "ByItemBundle";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemBundleItemSupplierItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodName">By default the name of the store procedure to be executed is derived from the class name. Use this constructor to specify a custom method.</param>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemBundleItemSupplierItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Converts filter and args into method params
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null, so a filter like ByItem called without an id is not
            // rejected here.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByItem:
                    // Each lookup filter takes exactly one id and sends it unchanged, including a
                    // null.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                    break;
                case Filter.BySupplierItem:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIERITEM_ID, args[0]));
                    break;
                case Filter.ByItemBundle:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ITEMBUNDLE_ID, args[0]));
                    break;
            }

            // The All filter with arguments ends up here with an empty array; its arguments are
            // ignored.
            return Params.ToArray();
        }

        #region Filter Enumeration
        public enum Filter
        {
            All,
            ByItem,
            BySupplierItem,
            ByItemBundle
        }
        #endregion
        #region Search Args Inner Class
        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string SUPPLIERITEM_ID = "SupplierItemId";
            public const string ITEMBUNDLE_ID = "ItemBundleId";
        }
        #endregion
    }
}
