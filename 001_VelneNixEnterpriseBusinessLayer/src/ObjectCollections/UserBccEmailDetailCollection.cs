/*
 * Builds a collection of UserBccEmailDetail entities, loaded either in full or by header. The
 * filtered constructor converts its arguments into named pairs via ConvertIntoMethodParams for the
 * base PersistentEntityCollection, then sets LoadMethod to the matching string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserBccEmailDetailCollection : PersistentEntityCollection<UserBccEmailDetail>
    {
        #region Embedded Types
        public enum Filter
        {
            All,
            ByHeader
        }
        internal struct SearchArgs
        {
            /// <summary>
            /// The only parameter name, sent only for ByHeader together with its single argument.
            /// </summary>
            public const string HEADER_ID = "HeaderId";
        }
        #endregion

        public UserBccEmailDetailCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Arguments are converted in the base call before this switch runs. For example,
        /// (Filter.ByHeader, 7) gives one pair HeaderId=7 and LoadMethod "ByHeader".
        /// </summary>
        public UserBccEmailDetailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByHeader:
                    this.LoadMethod = "ByHeader";
                    break;
                // Only an integer cast to Filter outside the enum lands here, and it loads as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected UserBccEmailDetailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected UserBccEmailDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }


        #region STATIC PART
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list yields null before the ByHeader count check, so ByHeader with
            // no arguments does not throw here.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> eventMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments passed with All are accepted and dropped, leaving an empty array.
                case Filter.All:
                    break;
                case Filter.ByHeader:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.HEADER_ID, args[0]));

                    break;
            }

            return eventMethodParams.ToArray();
        }
        #endregion
    }
}
