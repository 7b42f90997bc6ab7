/*
 * Builds a collection of ItemControlTag entities loaded either in full or for one item. The
 * filter's positional arguments are converted into named pairs for the base collection, then
 * LoadMethod is set to the matching name.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects.ObjectCollections {

using VelneNix.Shared.BusinessLayer.Entities.Base;

using System;
using System.Collections.Generic;
using System.Linq;

public class ItemControlTagCollection : PersistentEntityCollection<ItemControlTag> {
    #region Enums
    public enum Filter {
        All,
        ByItem
    }
    #endregion

    #region Constructors
    public ItemControlTagCollection() : base() {
        this.LoadMethod = "All";
    }

    /// <summary>
    /// The pairs are built before this switch runs; out-of-range Filter values load with "All".
    /// </summary>
    public ItemControlTagCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args)) {
        switch (filter) {
            case Filter.All:
                this.LoadMethod = "All";
                break;
            case Filter.ByItem:
                this.LoadMethod = "ByItem";
                break;
            default:
                this.LoadMethod = "All";
                break;
        }
    }

    protected ItemControlTagCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
    protected ItemControlTagCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
    #endregion

    #region Methods
    /// <summary>
    /// Returns null when no arguments are given, so ByItem without an item id does not throw here;
    /// All with arguments yields an empty array.
    /// </summary>
    private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
        if (args.Count() == 0) return null;

        var methodParams = new List<KeyValuePair<string, object>>();

        switch (filter) {
            case Filter.All: 
                break;
            case Filter.ByItem:
                // ByItem takes only the item id, which is stored under the ItemId key.
                if (args.Count() != 1) {
                    throw new Exception("Wrong number of parameters!");
                }

                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                break;
        }

        return methodParams.ToArray();
    }
    #endregion

    #region Subclasses
    internal struct SearchArgs {
        public static string ITEM_ID = "ItemId";
    }
    #endregion
}
}
