using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo ImpOrderBatchActions
	/// </summary>
    public class ImpOrderBatchActionsCollection : PersistentEntityCollection <ImpOrderBatchActions>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public ImpOrderBatchActionsCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public ImpOrderBatchActionsCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The LoadMethod name matches the filter name so the base loads the right query.
            // Unknown filter values default to "All".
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
        protected ImpOrderBatchActionsCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected ImpOrderBatchActionsCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // With no arguments the base gets null instead of an empty array. A ByIdCollection
            // call without arguments is not rejected here.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByIdCollection:
                    // ByIdCollection accepts one argument only. It is forwarded as it is, with no
                    // null-to-DBNull conversion.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                // All and ByError drop any arguments and yield an empty parameter array.
                case Filter.ByError: break;
            }

            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// A new member must be handled in both switches, or it is treated as "All" with no
        /// parameters.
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
