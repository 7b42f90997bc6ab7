/*
 * Builds a persistent collection of ItemCategory entities, either unfiltered or narrowed to one
 * item or one category. The filter constructor wraps the single id in an ItemId or CategoryId pair
 * for the base constructor, then sets LoadMethod to the matching filter name, with "All" as the
 * fallback.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ItemCategoryCollection : PersistentEntityCollection<ItemCategory>
    {
        #region Constructors

        /// <summary>
        /// Gives the base an empty array; the filter constructor with no arguments gives it null
        /// instead.
        /// </summary>
        public ItemCategoryCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByCategory, 4) passes CategoryId=4 and then sets LoadMethod
        /// "ByCategory". (Filter.ByCategory) alone passes null but still sets "ByCategory".
        /// </summary>
        public ItemCategoryCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByItem:
                    LoadMethod = "ByItem";
                    break;
                case Filter.ByCategory:
                    LoadMethod = "ByCategory";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected ItemCategoryCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected ItemCategoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Returns null for zero arguments and an empty array for All or an undeclared filter.
        /// ByItem and ByCategory each require exactly one argument.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByItem:
                    // Throws a plain Exception for zero extra or two or more values; only a count
                    // of one gets past this check.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    items.Add(new KeyValuePair<string, object>("ItemId", args[0]));
                    break;
                case Filter.ByCategory:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    items.Add(new KeyValuePair<string, object>("CategoryId", args[0]));
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        public enum Filter
        {
            All,
            ByItem,
            ByCategory
        }

        /// <summary>
        /// Key strings that match the literals ConvertIntoMethodParams writes.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string CATEGORY_ID = "CategoryId";
        }

        #endregion
    }
}
