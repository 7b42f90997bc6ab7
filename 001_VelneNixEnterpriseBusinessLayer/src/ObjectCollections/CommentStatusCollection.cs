/*
 * Builds a persisted collection of CommentStatus entities whose only query is All. The filter
 * constructor first hands its arguments to a static helper, which runs as the base constructor
 * argument and so before the constructor body. The body then sets the load method name. Because
 * All maps no arguments to parameters, every filtered instance loads the same way, whatever it is
 * given.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class CommentStatusCollection : PersistentEntityCollection<CommentStatus>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes an empty parameter array to the base and, unlike the filter constructor, sets no
        /// LoadMethod of its own.
        /// </summary>
        public CommentStatusCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
        }

        public CommentStatusCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected CommentStatusCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected CommentStatusCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments the helper returns null rather than an empty array. With any
            // arguments, All adds nothing, so new CommentStatusCollection(Filter.All, 5) reaches
            // the base with an empty array.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
            }

            return parameters.ToArray();
        }

        #endregion
    }
}
