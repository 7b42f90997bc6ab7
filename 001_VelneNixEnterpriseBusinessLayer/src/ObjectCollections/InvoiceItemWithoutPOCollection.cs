/*
 * Loads InvoiceItemWithoutPO entities via the base PersistentEntityCollection, narrowing them by
 * invoice, purchase order or purchase order item through the nested Filter. Construction runs in
 * two steps that share the filter argument. The base call receives the pairs built by
 * ConvertIntoMethodParams, and the constructor body then records the matching filter name in
 * LoadMethod. Each narrowing filter takes one identifier stored under its SearchArgs key, while
 * All adds no pairs for any arguments given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo InvoiceItemWithoutPO
	/// </summary>
    public class InvoiceItemWithoutPOCollection : PersistentEntityCollection <InvoiceItemWithoutPO>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public InvoiceItemWithoutPOCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public InvoiceItemWithoutPOCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // These strings mirror the enum member names one for one, but the enum and this switch
            // are not linked, so a new Filter member needs its own case here or it falls to All.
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
                // Only a value outside the declared members, such as (Filter)9, lands here, and it
                // is treated as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Standart Constructor
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceItemWithoutPOCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceItemWithoutPOCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // With zero arguments the method stops here and returns null, so even ByInvoice called
            // with no identifier raises no exception at this point.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                case Filter.ByInvoice:
                    // One identifier is required; a call like (Filter.ByInvoice, 5, 6) throws
                    // here.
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

            // An All filter given arguments yields an empty array, not null, since nothing is
            // added to the list.
            return methodParams.ToArray();
        }

        #endregion

        /// <summary>
        /// ByInvoice, ByPurchaseOrder and ByPurchaseOrderItem each need exactly one argument; All
        /// needs none.
        /// </summary>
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
        /// Keys naming the single identifier passed to each narrowing filter.
        /// </summary>
        internal struct SearchArgs
        {
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
        }


    }
}
