/*
 * Builds a collection of UnitOfMeasureType entities described by a load method name and named
 * parameters. The parameterless constructor sets LoadMethod to "All". The filter constructor
 * converts its arguments through ConvertIntoMethodParams in the base call, then sets LoadMethod
 * from the Filter value. ByName is the only filter carrying a parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Coleção para UnitOfMeasureTypes
    /// </summary>	
    public class UnitOfMeasureTypeCollection : PersistentEntityCollection<UnitOfMeasureType>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeração dos tipos de filtro que podem ser feitos nesta coleção.
        /// </summary>
        public enum Filter
        {
            All,
            ByName,
            AllValid
        }

        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public UnitOfMeasureTypeCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByName, "Mass") gives [("Name", "Mass")] and LoadMethod "ByName". An
        /// out-of-range Filter value falls to "All".
        /// </summary>
        public UnitOfMeasureTypeCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByName:
                    LoadMethod = "ByName";
                    break;

                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected UnitOfMeasureTypeCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected UnitOfMeasureTypeCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region [ MÉTODOS ]

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null before any count check, so ByName with no name reaches the
            // base as null instead of throwing.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid carry no parameter; extra arguments are dropped, leaving an
                // empty array.
                case Filter.All:
                case Filter.AllValid:
                    break;

                case Filter.ByName:
                    // More than one argument throws a plain System.Exception.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("Name", args[0]));
                    break;

            }

            return methodParams.ToArray();
        }

        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string NAME = "Name";
        }

        #endregion
    }
}
