using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo InvoiceDocument
	/// </summary>
    public class InvoiceDocumentCollection : PersistentEntityCollection <InvoiceDocument>
    {
        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public InvoiceDocumentCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public InvoiceDocumentCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // All is the only filter, so every value, including the default branch, sets
            // LoadMethod to "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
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
        protected InvoiceDocumentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceDocumentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // No arguments gives null. With any arguments the result is an empty array, because
            // All takes no parameters.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
            }

            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// Adding a filter here also needs cases in both switches to have any effect.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Retorna todos os registros da classe específica.
            /// </summary>
            All,
        }

    }
}
