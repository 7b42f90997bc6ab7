using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo ImpGeneralLedger
	/// </summary>
    public class ImpGeneralLedgerCollection : PersistentEntityCollection <ImpGeneralLedger>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public ImpGeneralLedgerCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public ImpGeneralLedgerCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The LoadMethod string mirrors the filter name so the base can choose the matching
            // query. Unlisted values default to "All".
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
        protected ImpGeneralLedgerCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected ImpGeneralLedgerCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // Zero arguments yields null rather than an empty array. The count check for
            // ByIdCollection is then never reached.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByIdCollection:
                    // Exactly one argument, the id collection, is accepted for ByIdCollection. Any
                    // other nonzero count throws a plain Exception.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                // ByError, like All, builds no parameters, and extra arguments are silently
                // discarded.
                case Filter.ByError: break;
            }

            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// Every member needs a case in both switches. Without one it silently behaves as "All".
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
