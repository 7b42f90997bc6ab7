/*
 * Builds a collection of GroupLimitByDepartment entities described by a load method name and named
 * parameters. Both public constructors set LoadMethod, the parameterless one to "All". The filter
 * constructor converts its arguments to pairs through ConvertIntoMethodParams in the base call,
 * then picks the name from the Filter value. ValidByGroup is the only filter that carries a
 * parameter, the group id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Coleção para GroupLimitsByDepartment
    /// </summary>	
    public class GroupLimitByDepartmentCollection : PersistentEntityCollection<GroupLimitByDepartment>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeração dos tipos de filtro que podem ser feitos nesta coleção.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ValidByGroup
        }

        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public GroupLimitByDepartmentCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// This switch has no default, so a Filter value outside the three members leaves
        /// LoadMethod as the base constructor left it. Example: (Filter.ValidByGroup, 3) gives
        /// [("GroupId", 3)] and LoadMethod "ValidByGroup".
        /// </summary>
        public GroupLimitByDepartmentCollection(Filter filter, params object[] args)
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

                case Filter.ValidByGroup:
                    LoadMethod = "ValidByGroup";
                    break;
            }
        }

        protected GroupLimitByDepartmentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected GroupLimitByDepartmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region [ MÉTODOS ]

        /// <summary>
        /// Empty arguments give null before the filter is checked. All and AllValid share one case
        /// and turn any arguments into an empty array, so (Filter.AllValid, x) ignores x.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (!args.Any())
                return null;

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                case Filter.AllValid:
                    break;

                case Filter.ValidByGroup:
                    // More than one argument for ValidByGroup throws a plain System.Exception.
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("GroupId", args[0]));
                    break;
            }

            return methodParams.ToArray();
        }

        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string GROUPID = "GroupId";
        }

        #endregion

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
