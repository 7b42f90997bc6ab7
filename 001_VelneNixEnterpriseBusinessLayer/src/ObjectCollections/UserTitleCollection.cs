/*
 * Builds user title collections, either all titles or those matching one name, by turning the
 * Filter and its argument into a named pair for the base constructor and setting LoadMethod to the
 * filter's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserTitleCollection : PersistentEntityCollection<UserTitle>
    {
        internal struct SearchArgs
        {
            internal const string NAME = "Name";
        }
        public enum Filter { All, ByName };
        /// <summary>
        /// The parameterless form loads with the All method and no parameters.
        /// </summary>
        public UserTitleCollection() : base() { LoadMethod = "All"; }
        /// <summary>
        /// Example: new UserTitleCollection(Filter.ByName, "Manager") passes Name="Manager" with
        /// LoadMethod "ByName". Given no name, it passes null parameters but still uses ByName.
        /// </summary>
        public UserTitleCollection(UserTitleCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.ByName:
                    this.LoadMethod = "ByName";
                    break;

                default:
                    this.LoadMethod = "All";
                    break;
            }
        }
        protected UserTitleCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected UserTitleCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Zero arguments give null. ByName needs exactly one argument, and All given any arguments
        /// yields an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(UserTitleCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;
            
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByName:
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    break;
            }

            return parameters.ToArray();
        }
    }
}
