/*
 * Loads InvoiceWithoutPO entities through the base PersistentEntityCollection and can mark a
 * loaded set as posted. The filter constructor hands the pairs from ConvertIntoMethodParams to the
 * base, then stores the filter's name in LoadMethod. The two search filters take long fixed-order
 * argument lists, 19 and 14 values, mapped by position onto SearchArgs keys, with most nulls
 * replaced by DBNull.Value. MarkAsPosted builds a collection from the same filter and arguments
 * and calls Load. It then calls MarkAsPosted on each entity, stopping at the first one that
 * reports errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
	/// Objeto coleção do tipo InvoiceWithoutPO
	/// </summary>
    public class InvoiceWithoutPOCollection : PersistentEntityCollection <InvoiceWithoutPO>
    {

        #region Constructors
		/// <summary>
		/// Construtor padrão
		/// </summary>
        public InvoiceWithoutPOCollection() : base()
        {
        }
        /// <summary>
        /// Construtor conectado
        /// </summary>
        public InvoiceWithoutPOCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The names written to LoadMethod match the enum members exactly; a Filter member with
            // no case here loads as All.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    this.LoadMethod = "ByAuthorizedAndSearchParameters";
                    break;
                // A Filter cast from an undeclared integer, such as (Filter)20, falls here and
                // loads as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Standart Constructor
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceWithoutPOCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Construtor padrão
        /// </summary>
        /// <param name="methodParams"></param>
        protected InvoiceWithoutPOCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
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
            // When no values are given, every filter, the search filters included, returns null
            // here without reaching its count check.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();
            
            switch (filter)
            {
                case Filter.All: break;
                // All and AllValid add no pairs, so any arguments passed with them produce an
                // empty array.
                case Filter.AllValid: break;

                case Filter.BySearchParameters:
                    // The 19 values are read by position: 0 invoice number, 1 supplier, 2 PO
                    // number, 3 and 4 the date range, 5 user id, 6 status, 7 department, 8
                    // charge-to, 9 ledger code, 10 tax code, 11 company, 12 posted status, 13
                    // FSRC, 14 notes, 15 attributes, 16 document name, 17 document attached, 18
                    // the archived-PO flag.
                    if (args.Count() != 19)
                        throw new Exception("Wrong number of parameters!");
                    // A null argument becomes DBNull.Value, the ADO.NET marker for a database
                    // NULL, so an unused criterion is kept as a pair rather than dropped; passing
                    // null for supplier still adds a Supplier pair holding DBNull.Value.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.InvoiceWithoutPO_NUMBER, args[0] == null ? (object)DBNull.Value : args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER, args[1] == null ? (object)DBNull.Value : args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2] == null ? (object)DBNull.Value : args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[3] == null ? (object)DBNull.Value : args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[4] == null ? (object)DBNull.Value : args[4]));
                    // User id is added without the null-to-DBNull step, so a null here is stored
                    // as null; the same holds for attributes at index 15 and the archived-PO flag
                    // at index 18.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS_ID, args[6] == null ? (object)DBNull.Value : args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[7] == null ? (object)DBNull.Value : args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO, args[8] == null ? (object)DBNull.Value : args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] == null ? (object)DBNull.Value : args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] == null ? (object)DBNull.Value : args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] == null ? (object)DBNull.Value : args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS_ID, args[12] == null ? (object)DBNull.Value : args[12]));
                    // Index 13 is the FSRC value in this filter; the authorized search below has
                    // no such slot and reads notes from index 13 instead.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[13] == null ? (object)DBNull.Value : args[13]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[14] == null ? (object)DBNull.Value : args[14]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[15]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[16] == null ? (object)DBNull.Value : args[16]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[17] == null ? (object)DBNull.Value : args[17]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED_PO, args[18]));
                    break;

                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    // A null purchase order id becomes DBNull.Value; the pair key is the
                    // PURCHASE_ORDER_ID constant, whose value is PurchaseRequestOrderId.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0] == null ? (object)DBNull.Value : args[0]));
                    break;
                case Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0] == null ? (object)DBNull.Value : args[0]));
                    break;
                case Filter.ByAuthorizedAndSearchParameters:
                    // The 14-value list uses the same positions 0 to 12 as BySearchParameters,
                    // then notes at 13, with no FSRC, attributes, document or archived-PO values;
                    // a 19-value array built for BySearchParameters therefore throws here.
                    if (args.Count() != 14) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.InvoiceWithoutPO_NUMBER, args[0] == null ? (object)DBNull.Value : args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER, args[1] == null ? (object)DBNull.Value : args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2] == null ? (object)DBNull.Value : args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[3] == null ? (object)DBNull.Value : args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[4] == null ? (object)DBNull.Value : args[4]));
                    // As in the other search, user id is passed through unchanged, even when null.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS_ID, args[6] == null ? (object)DBNull.Value : args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[7] == null ? (object)DBNull.Value : args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO, args[8] == null ? (object)DBNull.Value : args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] == null ? (object)DBNull.Value : args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] == null ? (object)DBNull.Value : args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] == null ? (object)DBNull.Value : args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS_ID, args[12] == null ? (object)DBNull.Value : args[12]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[13] == null ? (object)DBNull.Value : args[13]));
                    break;
            }

            // Pairs appear in the order added, which follows argument positions; an unhandled
            // filter value with arguments gives an empty array.
            return methodParams.ToArray();
        }

        /// <summary>
        /// Método para marcar a lista de invoice e suas respectivas boletas como POSTED (Exportado).
        /// </summary>
        public static bool MarkAsPosted(Filter filter, params object[] args)
        {
            // The collection is built from the given filter and arguments, so the constructor's
            // argument rules apply, including the exceptions for wrong counts.
            InvoiceWithoutPOCollection list = new InvoiceWithoutPOCollection(filter, args);
            list.Load();

            // The out argument replaces this list on each iteration, so only the latest item's
            // errors are examined.
            List<string> errors = new List<string>();
            foreach (var item in list)
            {
                item.MarkAsPosted(out errors);
                // Processing stops at the first entity that reports any error and returns false;
                // entities earlier in the list have already had MarkAsPosted called, and later
                // ones are not visited.
                if (errors.Count > 0)
                    return false;
            }

            // Also reached when the load returns no entities, so an empty result counts as
            // success.
            return true;
        }

        #endregion

        public enum Filter
        {
            /// <summary>
            /// Retorna todos os registros da classe específica.
            /// </summary>
            All,
            AllValid,
            BySearchParameters,
            ByPurchaseOrder,
            ByPurchaseOrderItem,
            ByAuthorizedAndSearchParameters
        }

        /// <summary>
        /// Keys for the parameter pairs; some values differ from the constant names, such as
        /// PURCHASE_ORDER_NUMBER mapping to "PONo" and PURCHASE_ORDER_ID to
        /// "PurchaseRequestOrderId".
        /// </summary>
        public struct SearchArgs
        {
            public const string InvoiceWithoutPO_NUMBER = "InvoiceWithoutPONumber";
            public const string SUPPLIER = "Supplier";
            public const string PURCHASE_ORDER_NUMBER = "PONo";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
            public const string USER_ID = "UserId";
            public const string STATUS_ID = "StatusId";
            public const string DEPARTMENT = "Department";
            public const string CHARGE_TO = "ChargeTo";
            public const string GENERAL_LEDGER_CODE = "GeneralLedgerCode";
            public const string TAX_CODE = "TaxCode";
            public const string PURCHASE_ORDER_ID = "PurchaseRequestOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
            public const string COMPANY_NAME = "CompanyName";
            public const string POSTED_STATUS_ID = "PostedStatusId";
            public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
            public const string NOTES = "Notes";
            public const string ATTRIBUTES = "Attributes";
            public const string DOCUMENT_NAME = "DocumentName";
            public const string DOCUMENT_ATTACHED = "DocumentAttached";
            public const string INCLUDE_ARCHIVED_PO = "IncludeArchivedPOs";
        }
    }
}
