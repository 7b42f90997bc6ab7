/*
 * Builds the parameter pairs and LoadMethod name for loading Comment entities by entity type, by
 * entity type and id, by user, or by purchase order. ConvertIntoMethodParams executes within the
 * base-constructor call and throws on a wrong argument count. Afterwards the constructor body
 * assigns the LoadMethod string named after the filter, with "All" for unlisted values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class CommentCollection : PersistentEntityCollection<Comment>
    {
        #region Constants

        /// <summary>
        /// Keys under which ConvertIntoMethodParams stores each argument; ENTITY_TYPE is shared by
        /// two filters.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ENTITY_TYPE = "EntityType";
            public const string ENTITY_ID = "EntityId";
            public const string USER_ID = "UserId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
        }

        #endregion Constants

        public enum Filter
        {
            All,
            ByEntityType,
            ByEntityTypeAndEntityId,
            ByUserId,
            ByPurchaseOrder
        }

        /// <summary>
        /// Assigns no LoadMethod, leaving whatever the base constructor provides.
        /// </summary>
        public CommentCollection()
            : base()
        {
        }

        /// <summary>
        /// Example: new CommentCollection(Filter.ByEntityTypeAndEntityId, type, id) yields the
        /// pairs EntityType = type and EntityId = id, with LoadMethod "ByEntityTypeAndEntityId".
        /// </summary>
        public CommentCollection(CommentCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                case Filter.ByEntityType:
                    base.LoadMethod = "ByEntityType";
                    break;
                case Filter.ByEntityTypeAndEntityId:
                    base.LoadMethod = "ByEntityTypeAndEntityId";
                    break;
                case Filter.ByUserId:
                    base.LoadMethod = "ByUserId";
                    break;
                case Filter.ByPurchaseOrder:
                    base.LoadMethod = "ByPurchaseOrder";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected overloads forward prebuilt parameter pairs, and optionally a method
        /// name, unchanged to the base constructor.
        /// </summary>
        protected CommentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected CommentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(CommentCollection.Filter filter, params object[] args)
        {
            // Returns null when no arguments are given, before any count check, so ByUserId or
            // ByPurchaseOrder called with none does not throw here.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                // Arguments passed with All are discarded and an empty array results.
                case Filter.All: break;
                case Filter.ByEntityType:
                    // (1) Number Of Params Check
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_TYPE, args[0]));
                    break;
                case Filter.ByEntityTypeAndEntityId:
                    // (1) Number Of Params Check
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    // Order matters: the first argument is always taken as the entity type and the
                    // second as the entity id.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_TYPE, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.ENTITY_ID, args[1]));
                    break;
                case Filter.ByUserId:
                    // (1) Number Of Params Check
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrder:
                    // (1) Number Of Params Check
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    // ByPurchaseOrder takes one argument, sent under the PurchaseOrderId key.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;
            }
            return vars.ToArray();
        }
    }
}
