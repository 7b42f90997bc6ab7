/*
 * Builds ItemMaker collections loaded in full, by name, or by an autocomplete term. The public
 * constructor converts its positional arguments into named pairs through ConvertIntoMethodParams
 * before the base constructor runs, then picks the LoadMethod string for the filter. The protected
 * constructors accept prepared pairs and an optional method name directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class ItemMakerCollection: PersistentEntityCollection<ItemMaker> {
        public enum Filter { All, ByName, ByAutocompleteTerm };

        public ItemMakerCollection()
            : base() {
            this.LoadMethod = "All";
        }

        public ItemMakerCollection(ItemMakerCollection.Filter filter, params object[] args)
            : base(ItemMakerCollection.ConvertIntoMethodParams(filter, args)) {
            // Each filter maps to a method name equal to its enum name. The default branch falls
            // back to "All" for any value outside the declared members.
            switch(filter) {
                case ItemMakerCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case ItemMakerCollection.Filter.ByName:
                    this.LoadMethod = "ByName";
                    break;
                case ItemMakerCollection.Filter.ByAutocompleteTerm:
                    this.LoadMethod = "ByAutocompleteTerm";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected ItemMakerCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) {
        }

        protected ItemMakerCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) {
        }

        
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ItemMakerCollection.Filter filter, params object[] args) {
            // Zero arguments returns null for every filter, so the base receives no parameters and
            // no count check runs.
            if(args.Count() == 0) {
                return null;
            }

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch(filter) {
                // With arguments, All still yields an empty array rather than null.
                case ItemMakerCollection.Filter.All:					
                    break;
                case ItemMakerCollection.Filter.ByName:
                    if(args.Count() != 1) {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("Name", args[0]));
                    break;
                // ByName and ByAutocompleteTerm each take one argument, stored under "Name" or
                // "Term". A wrong count throws inside the base constructor call, so no collection
                // is created.
                case ItemMakerCollection.Filter.ByAutocompleteTerm:
                    if(args.Count() != 1) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("Term", args[0]));
                    break;				
            }
            return methodParams.ToArray();
        }
        
        /// <summary>
        /// Key strings that match the literals written by the converter.
        /// </summary>
        internal struct SearchArgs {
            public const string NAME = "Name";
            public const string TERM = "Term";
        }
    }
}
