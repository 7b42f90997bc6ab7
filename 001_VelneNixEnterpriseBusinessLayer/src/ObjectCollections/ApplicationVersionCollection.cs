/*
 * Turns an ApplicationVersion filter and its arguments into the key/value array and LoadMethod
 * name handed to the base entity collection. ConvertIntoMethodParams runs in the base-constructor
 * call, before the switch below assigns LoadMethod, so argument-count errors surface first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ApplicationVersionCollection : PersistentEntityCollection<ApplicationVersion>
    {
        #region Constants

        internal struct SearchArgs
        {
            public const string VERSION = "Version";
        }

        #endregion Constants

        public enum Filter
        {
            All,
            ByVersion
        }

        /// <summary>
        /// Unlike the filter constructor, this one does not assign LoadMethod and leaves it as the
        /// base class sets it.
        /// </summary>
        public ApplicationVersionCollection()
            : base()
        {
        }

        public ApplicationVersionCollection(ApplicationVersionCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                case Filter.ByVersion:
                    base.LoadMethod = "ByVersion";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected overloads let derived classes pass prebuilt parameter pairs, optionally
        /// with an explicit method name, straight to the base.
        /// </summary>
        protected ApplicationVersionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected ApplicationVersionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ApplicationVersionCollection.Filter filter, params object[] args)
        {
            // No arguments yields null and skips the count check, even for ByVersion.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByVersion:
                    // (1) Number Of Params Check
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    // For example, new ApplicationVersionCollection(Filter.ByVersion, v) produces
                    // one pair, Version = v, and LoadMethod "ByVersion".
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.VERSION, args[0]));
                    break;
            }
            return vars.ToArray();
        }
    }
}
