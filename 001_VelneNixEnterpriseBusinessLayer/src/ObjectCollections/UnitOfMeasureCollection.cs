/*
 * Builds a collection of UnitOfMeasure entities described by a load method name and named
 * parameters, with eleven filters. The filter constructor runs ConvertIntoMethodParams inside its
 * base call, which checks the argument count per filter and names each positional argument. It
 * then sets LoadMethod to the text of the Filter member. The parameterless constructor sets "All".
 * Arguments pass through as given, nulls included, and names such as SearchString, Symbol, Name
 * and UnitOfMeasureType are reused across filters at different positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Coleção para UnitOfMeasures
    /// </summary>	
    public class UnitOfMeasureCollection : PersistentEntityCollection<UnitOfMeasure>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeração dos tipos de filtro que podem ser feitos nesta coleção.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySupplierItem,
            BySymbol,
            ByName,
            BySearchParameters,
            ByOrderSearchParameters,
            AllByTypeAndIsBaseUnitOfMeasure,
            ByIdCollection,
            BySymbolCollection,
            ByType
        }

        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public UnitOfMeasureCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.BySymbol, "kg") yields [("Symbol", "kg")] and LoadMethod "BySymbol". A
        /// count error is thrown during the base call, before this switch.
        /// </summary>
        public UnitOfMeasureCollection(Filter filter, params object[] args)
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

                case Filter.BySupplierItem:
                    LoadMethod = "BySupplierItem";
                    break;

                case Filter.BySymbol:
                    LoadMethod = "BySymbol";
                    break;

                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;

                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;

                case Filter.ByName:
                    LoadMethod = "ByName";
                    break;

                case Filter.ByType:
                    LoadMethod = "ByType";
                    break;

                case Filter.AllByTypeAndIsBaseUnitOfMeasure:
                    LoadMethod = "AllByTypeAndIsBaseUnitOfMeasure";
                    break;

                case Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break;

                case Filter.BySymbolCollection:
                    LoadMethod = "BySymbolCollection";
                    break;

                // Only an out-of-range Filter value lands here.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected UnitOfMeasureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected UnitOfMeasureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region [ MÉTODOS ]

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Empty arguments return null before any filter is checked, so even the one-argument
            // filters do not throw when called bare. A single null literal, as in (Filter.ByName,
            // null), binds to args itself, and Count() then throws ArgumentNullException.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid take no parameter; any arguments given are dropped and an empty
                // array is returned.
                case Filter.All:
                case Filter.AllValid:
                    break;

                case Filter.BySupplierItem:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("SupplierItemId", args[0]));
                    break;

                case Filter.BySymbol:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("Symbol", args[0]));
                    break;

                case Filter.ByType:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("UnitOfMeasureType", args[0]));
                    break;

                case Filter.ByName:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("Name", args[0]));
                    break;

                // Six positions in fixed order: search text, include-archived, status, name,
                // symbol, type. Any other count throws a plain System.Exception. Example: ("k",
                // false, 1, null, "kg", 2) gives six pairs, with Name holding null.
                case Filter.BySearchParameters:
                    if (args.Count() != 6)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[1]));
                    methodParams.Add(new KeyValuePair<string, object>("Status", args[2]));
                    methodParams.Add(new KeyValuePair<string, object>("Name", args[3]));
                    methodParams.Add(new KeyValuePair<string, object>("Symbol", args[4]));
                    methodParams.Add(new KeyValuePair<string, object>("UnitOfMeasureType", args[5]));
                    break;

                // Unlike BySearchParameters, this filter takes only the search string, sent as a
                // single SearchString pair.
                case Filter.ByOrderSearchParameters:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[0]));
                    break;

                // The key here is Type, not the UnitOfMeasureType name used by ByType and
                // BySearchParameters. The third argument is a search string.
                case Filter.AllByTypeAndIsBaseUnitOfMeasure:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("Type", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("IsBaseUnitOfMeasure", args[1]));
                    methodParams.Add(new KeyValuePair<string, object>("SearchString", args[2]));
                    break;

                // The whole object in args[0] becomes one pair value; its contents are not
                // expanded or checked here.
                case Filter.ByIdCollection:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("IdCollection", args[0]));
                    break;

                case Filter.BySymbolCollection:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>("SymbolCollection", args[0]));
                    break;
            }

            return methodParams.ToArray();
        }

        /// <summary>
        /// Key names matching the text ConvertIntoMethodParams writes. TYPE and
        /// UNIT_OF_MEASURE_TYPE are distinct keys.
        /// </summary>
        internal struct SearchArgs
        {
            internal const string NAME = "Name";
            internal const string SYMBOL = "Symbol";
            internal const string SUPPLIERITEM_ID = "SupplierItemId";
            internal const string INCLUDE_ARCHIVED = "IncludeArchived";
            internal const string SEARCH_STRING = "SearchString";
            internal const string TYPE = "Type";
            internal const string IS_BASE_UNIT_OF_MEASURE = "IsBaseUnitOfMeasure";
            internal const string ID_COLLECTION = "IdCollection";
            internal const string SYMBOL_COLLECTION = "SymbolCollection";
            internal const string UNIT_OF_MEASURE_TYPE = "UnitOfMeasureType";
            internal const string STATUS = "Status";
        }

        #endregion
    }
}
