/*
 * Wraps the base collection for DepartmentAccount with a single All filter. Both public
 * constructors set LoadMethod to "All", and ConvertIntoMethodParams never adds a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class DepartmentAccountCollection : PersistentEntityCollection<DepartmentAccount>
    {
        public enum Filter
        {
            All
        }

        public DepartmentAccountCollection()
            : base()
        {
            base.LoadMethod = "All";
        }

        /// <summary>
        /// Every filter value, listed or not, ends with LoadMethod "All".
        /// </summary>
        public DepartmentAccountCollection(DepartmentAccountCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected overloads are the only way here to reach the base with actual parameter
        /// pairs or a different method name.
        /// </summary>
        protected DepartmentAccountCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected DepartmentAccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// With no arguments the result is null; with any arguments the switch adds nothing and an
        /// empty array comes back, so arguments are never forwarded.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(DepartmentAccountCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.All:
                    break;
                default:
                    break;

            }
            return vars.ToArray();
        }
    }
}
