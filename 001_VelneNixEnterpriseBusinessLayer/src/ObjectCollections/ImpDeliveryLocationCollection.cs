using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo ImpDeliveryLocation
	/// </summary>
    public class ImpDeliveryLocationCollection : PersistentEntityCollection <ImpDeliveryLocation>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public ImpDeliveryLocationCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public ImpDeliveryLocationCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The LoadMethod name must match the filter name. Any filter value not listed here
            // falls back to "All".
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
        protected ImpDeliveryLocationCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected ImpDeliveryLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // With no arguments this returns null, not an empty array. ByIdCollection with zero
            // arguments therefore skips the count check and reaches the base with no parameters.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByIdCollection:
                    // ByIdCollection needs exactly one argument, and any other nonzero count
                    // throws. The value is forwarded as it is, so a null is not converted to
                    // DBNull.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                // All and ByError ignore every argument and return an empty parameter array.
                case Filter.ByError: break;
            }

            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// A filter added here also needs cases in the constructor switch and in
        /// ConvertIntoMethodParams. Otherwise it loads as "All" with no parameters.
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
