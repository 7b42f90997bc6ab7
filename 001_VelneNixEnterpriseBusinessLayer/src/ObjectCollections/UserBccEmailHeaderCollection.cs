/*
 * Builds lists of user BCC email headers selected by an All or AllValid filter, sending no
 * key/value pairs to the base collection for either one.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.Objects; 
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using System.Collections.Generic;
    using System.Linq;

    public class UserBccEmailHeaderCollection : PersistentEntityCollection<UserBccEmailHeader>
    {
        public enum Filter
        {
            All,
            AllValid,
        }


        /// <summary>
        /// Sets LoadMethod to All explicitly, as the filtered constructor does for Filter.All.
        /// </summary>
        public UserBccEmailHeaderCollection()
            : base()
        {
            LoadMethod = "All";
        }
        /// <summary>
        /// Any value other than AllValid, including integers cast to Filter that lie outside the
        /// enum, loads All.
        /// </summary>
        public UserBccEmailHeaderCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Derived collections can pass named pairs and a method name directly; this is the only
        /// route in this class that sends parameters.
        /// </summary>
        protected UserBccEmailHeaderCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }
        protected UserBccEmailHeaderCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }


        #region Helpers

        /// <summary>
        /// No filter here takes parameters. Zero arguments return null, and any non-empty argument
        /// list returns an empty array without a count check, so extra arguments are discarded
        /// without an error.
        /// </summary>
        static KeyValuePair<string, object>[] ConvertIntoMethodParams(
            Filter filter,
            params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> kvps = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
            }

            return kvps.ToArray();
        }

        #endregion

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
        }
    }
}
