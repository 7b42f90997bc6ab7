using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo ImpChargeToAccount
	/// </summary>
    public class ImpChargeToAccountCollection : PersistentEntityCollection <ImpChargeToAccount>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public ImpChargeToAccountCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public ImpChargeToAccountCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The LoadMethod name chosen here must match the filter name, because the persistence
            // layer uses it to pick the query to run. An unrecognised filter value falls back to
            // "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
                case Filter.ByError:
                    this.LoadMethod = "ByError";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Standart Constructor
        /// </summary>
        /// <param name="methodParams"></param>
        protected ImpChargeToAccountCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected ImpChargeToAccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converte parâmetros do construtor conectado em parâmetros de método de coleção.
        /// </summary>
        /// <param name="filter">Filtro da coleção.</param>
        /// <param name="args">Parâmetros de conexão.</param>
        /// <returns>Array de KeyValuePairs representando parâmetros do método.</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // When no arguments are given this returns null instead of an empty array, so the base
            // receives no parameters at all, even for ByIdCollection. The count check below only
            // runs when at least one argument is passed.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByIdCollection:
                    // ByIdCollection takes exactly one argument, the id collection. Two or more
                    // arguments throw before any query is built.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    // The key must match the parameter name the query expects. args[0] is passed
                    // as it is, with no null-to-DBNull conversion.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                // All and ByError take no parameters, so any arguments passed with them are
                // dropped and an empty array is returned.
                case Filter.ByError: break;
            }

            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// Each member is matched by the switch in the constructor and in ConvertIntoMethodParams.
        /// A new member needs a case in both, or it loads as "All" with no parameters.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Retorna todos os registros da classe específica.
            /// </summary>
            All,
            ByIdCollection,
            ByError
        }

        internal struct SearchArgs
        {
            public const string ID_COLLECTION = "IdCollection";
        }


    }
}
