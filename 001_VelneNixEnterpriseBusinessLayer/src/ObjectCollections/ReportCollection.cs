/*
 * Builds Report collections for several load methods, each chosen by a Filter value.
 * ConvertIntoMethodParams validates and names the positional arguments, and the converted pairs go
 * to the PersistentEntityCollection base before LoadMethod is set. Several filters also add the
 * signed-in user's id, read from User.CurrentUser when the collection is constructed, so the same
 * call can produce different parameters for different users. SearchArgs lists key strings matching
 * those the converter writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class ReportCollection : PersistentEntityCollection<Report> {
        public enum Filter { All, AllValid, WithLineItems, EntityType, PlaceholderEntityType, AllByType, Placeholder, FavoriteByUser };
        public enum ReportType { Report, Export };

        public ReportCollection()
            : base() {
            this.LoadMethod = "All";
        }

        public ReportCollection(ReportCollection.Filter filter, params object[] args)
            : base(ReportCollection.ConvertIntoMethodParams(filter, args)) {
            // Every filter maps to a method name identical to its enum name; undeclared values
            // fall back to "All".
            switch (filter) {
                case ReportCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case ReportCollection.Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case ReportCollection.Filter.WithLineItems:
                    this.LoadMethod = "WithLineItems";
                    break;
                case ReportCollection.Filter.EntityType:
                    this.LoadMethod = "EntityType";
                    break;
                case ReportCollection.Filter.PlaceholderEntityType:
                    this.LoadMethod = "PlaceholderEntityType";
                    break;
                case ReportCollection.Filter.AllByType:
                    this.LoadMethod = "AllByType";
                    break;
                case ReportCollection.Filter.Placeholder:
                    this.LoadMethod = "Placeholder";
                    break;
                case ReportCollection.Filter.FavoriteByUser:
                    this.LoadMethod = "FavoriteByUser";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected ReportCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) {
        }

        protected ReportCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ReportCollection.Filter filter, params object[] args) {
            // No arguments returns null before the switch, so no count check or user-id lookup
            // happens. For example, AllByType with no arguments sends no UserId.
            if(args.Count() == 0) {
                return null;
            }

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch(filter) {
                // All and AllValid ignore any arguments and produce an empty array.
                case ReportCollection.Filter.All:
                    break;
                case ReportCollection.Filter.AllValid:
                    break;
                case ReportCollection.Filter.WithLineItems:
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("WithLineItems", args[0]));
                    break;
                case ReportCollection.Filter.EntityType:
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("EntityType", args[0]));
                    break;
                // Takes two arguments, placeholder then entity type, and appends UserId as a third
                // pair. For example, ("X", 3) gives Placeholder = "X", EntityType = 3, UserId =
                // the current user's id.
                case ReportCollection.Filter.PlaceholderEntityType:
                    if(args.Count() != 2)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("Placeholder", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("EntityType", args[1]));
                    methodParams.Add(new KeyValuePair<string, object>("UserId", User.CurrentUser.Id));
                    break;
                // Takes one argument, the report type, followed by the current user's id.
                case ReportCollection.Filter.AllByType:
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("ReportType", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("UserId", User.CurrentUser.Id));					
                    break;
                // Takes two arguments, placeholder then search string, and appends the current
                // user's id last.
                case ReportCollection.Filter.Placeholder:
                    if(args.Count() != 2)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("Placeholder", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[1]));
                    methodParams.Add(new KeyValuePair<string, object>("UserId", User.CurrentUser.Id));					
                    break;
                // This branch has no count check: the first argument becomes SearchString and any
                // further ones are not read. At least one argument is present, because zero
                // arguments returned earlier.
                case ReportCollection.Filter.FavoriteByUser:
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("UserId", User.CurrentUser.Id));
                    break;
            }
            return methodParams.ToArray();
        }

        /// <summary>
        /// These key names equal the strings written by the converter, so a renamed key must change
        /// in both places.
        /// </summary>
        internal struct SearchArgs {
            public const string WITH_LINTE_ITEMS = "WithLineItems";
            public const string ENTITY_TYPE = "EntityType";
            public const string PLACEHOLDER = "Placeholder";
            public const string REPORT_TYPE = "ReportType";
            public const string USER_ID = "UserId";
            public const string SEARCH_STRING = "SearchString";
        }
    }
}
