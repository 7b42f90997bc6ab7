/*
 * Loads InvoiceItemWithPO entities through the base PersistentEntityCollection, with the query
 * picked by the nested Filter. The filter constructor first runs ConvertIntoMethodParams inside
 * its base call, which turns positional arguments into named key-value pairs. Only then does it
 * set LoadMethod to the filter's name, so the pairs and the method name both come from the one
 * filter argument. ByInvoice, ByPurchaseOrder and ByPurchaseOrderItem each carry one identifier
 * under a SearchArgs key; All carries none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo InvoiceItemWithPO
	/// </summary>
    public class InvoiceItemWithPOCollection : PersistentEntityCollection <InvoiceItemWithPO>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public InvoiceItemWithPOCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public InvoiceItemWithPOCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is set from a literal string for each filter; renaming an enum member
            // leaves these strings as they are, so the two have to be kept in step by hand.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByInvoice:
                    this.LoadMethod = "ByInvoice";
                    break;
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                // Reached only by a Filter value cast from an integer outside the declared
                // members, for example (Filter)7, which then loads as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Standart Constructor
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceItemWithPOCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceItemWithPOCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // An empty args array returns null before the filter is looked at, so the one-argument
            // checks below only apply when at least one argument is passed; with none, the base
            // constructor receives null.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByInvoice:
                    // Exactly one identifier is accepted; two or more throw, and args[0] is passed
                    // as given, including when it is null.
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0]));
                    break;
            }

            // For All with arguments, or a filter with no case here, the result is an empty array
            // rather than null.
            return methodParams.ToArray();
        }

        #endregion

        public enum Filter
        {
            /// <summary>
            /// Retorna todos os registros da classe específica.
            /// </summary>
            All,
            ByInvoice,
            ByPurchaseOrder,
            ByPurchaseOrderItem
        }

        /// <summary>
        /// Key names under which each single identifier is stored in the parameter pairs.
        /// </summary>
        internal struct SearchArgs
        {
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
        }


    }
}
